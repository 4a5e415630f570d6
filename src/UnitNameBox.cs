using UnityEngine;

/// <summary>
/// 头顶信息: a unit's name (coloured by camp), HP bar and damage numbers on the HUD. UnitInfo puts it
/// under WindowRoot.HUD, and its UIFollowTarget follows the unit's "UnitNameBox" child.
/// </summary>
public class UnitNameBox : MonoBehaviour
{
    /// <summary>
    /// 飘字显示时间 (秒)
    /// </summary>
    public float InfoTime = 1f;

    private UILabel mLabelName;
    private UISlider mSliderHP;
    private UILabel mLabelInfo;
    private string mName = string.Empty;
    private EUnitCamp mUnitCamp;
    private float mHealthValue = 1f;
    private float mInfoLeftTime;

    /// <summary>
    /// 生命比例 0..1 (SetHP)
    /// </summary>
    public float HealthValue
    {
        get { return mHealthValue; }
    }

    private void Awake()
    {
        mLabelName = UnityTools.GetComponent<UILabel>(transform, "LabelName");
        mSliderHP = UnityTools.GetComponent<UISlider>(transform, "SliderHP");
        mLabelInfo = UnityTools.GetComponent<UILabel>(transform, "LabelInfo");
    }

    private void Update()
    {
        if (mInfoLeftTime <= 0f)
            return;

        mInfoLeftTime -= Time.deltaTime;
        if (mInfoLeftTime <= 0f && mLabelInfo != null)
            mLabelInfo.text = string.Empty;
    }

    public void SetName(string name)
    {
        mName = name;
        UpdateName();
    }

    public void SetUnitCamp(EUnitCamp camp)
    {
        mUnitCamp = camp;
        UpdateName();
    }

    /// <summary>
    /// 显示或隐藏 (hidden while the unit is dead)
    /// </summary>
    public void SetActive(bool value)
    {
        UnityTools.SetActive(gameObject, value);
    }

    public void SetHP(int cur, int max)
    {
        mHealthValue = max > 0 ? Mathf.Clamp01((float)cur / max) : 0f;
        if (mSliderHP != null)
            mSliderHP.value = mHealthValue;
    }

    /// <summary>
    /// 受击飘字: white, or red with "!" for a critical hit.
    /// </summary>
    public void OnInfoPopup(ECombatResult result, int value)
    {
        ShowInfo(string.Format(result == ECombatResult.CRITICAL ? "[FF0000]-{0}![-]" : "[FFFFFF]-{0}[-]", value));
    }

    /// <summary>
    /// 吸血 (green) or 反弹伤害 (orange) 飘字
    /// </summary>
    public void OnInfoPopup(EInfoPopupType type, int value)
    {
        ShowInfo(string.Format(type == EInfoPopupType.PLAYER_RECOVERY ? "[00FF00]+{0}[-]" : "[FF8000]-{0}[-]", value));
    }

    private void ShowInfo(string text)
    {
        if (mLabelInfo == null)
            return;

        mLabelInfo.text = text;
        mInfoLeftTime = InfoTime;
    }

    private void UpdateName()
    {
        if (mLabelName == null)
            return;

        // 友方绿色, 敌方红色, 队伍蓝色
        string color = mUnitCamp == EUnitCamp.FRIEND ? "00FF00" : mUnitCamp == EUnitCamp.ENEMY ? "FF0000" : "00A0FF";
        mLabelName.text = string.Format("[{0}]{1}[-]", color, mName);
    }
}
