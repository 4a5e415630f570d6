/*
 * A placeholder window that closes itself through Window<EmptyForLoadingWnd> twenty seconds after
 * it starts.
 */
using System.Collections;
using UnityEngine;

public class EmptyForLoadingWnd : BaseWindow 
{
    void Start()
    {
        StartCoroutine("WaitForCallBack");
    }

    private IEnumerator WaitForCallBack()
    {
        yield return new WaitForSeconds(20);
        Window<EmptyForLoadingWnd>.Close();
    }
}
