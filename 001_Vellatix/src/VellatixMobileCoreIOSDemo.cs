/*
 * Test screen whose three buttons pass the inspector-set Hash to Init with debug on, log
 * readiness, and show the interstitial.
 */
using UnityEngine;

public class VellatixMobileCoreIOSDemo : MonoBehaviour {

    public string Hash; 

    void OnGUI()
    {
        if (GUILayout.Button("Init", GUILayout.Width(300), GUILayout.Height(100)))
        {
            MobileCoreBindingIOS.Init(Hash, true);
        }

        if (GUILayout.Button("isReady", GUILayout.Width(300), GUILayout.Height(100)))
        {
            // Logs False on any non-iOS platform.
            Debug.Log (MobileCoreBindingIOS.IsReady);
        }

        if (GUILayout.Button("Show", GUILayout.Width(300), GUILayout.Height(100)))
        {
            MobileCoreBindingIOS.Show();
        }


    }

}
