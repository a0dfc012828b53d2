/*
 * On every GUI pass, draws two buttons that forward to the static share and feedback calls on
 * EasySDK.
 */
using UnityEngine;

public class Demo : MonoBehaviour {

    void OnGUI()
    {
        if(GUI.Button(new Rect(200, 0, 150, 80), "Share"))
            EasySDK.CallShare("分享内容", "标题");

        if (GUI.Button(new Rect(200, 90, 150, 80), "Feedback"))
            EasySDK.CallFeedBack();
    }   

}
