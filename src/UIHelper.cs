/*
 * Single helper that parses an error string as an integer and returns the matching table entry's
 * Chinese text.
 */
using UnityEngine;

public static class UIHelper
{
    /// <summary>
    /// 错误转译（数字ID转中文信息）
    /// </summary>
    public static string Translate(string err)
    {
        int errorID = 0;
        if (!string.IsNullOrEmpty(err) && int.TryParse(err, out errorID))
        {
            var item = Singleton<ErrorTraslateManager>.Instance.GetItem(errorID);
            if (item != null)
            {
                return item.Chinese;
            }
        }

        // Empty, non-numeric or unknown codes come back unchanged, so "timeout" stays "timeout".
        return err;
    }
}
