/*
 * Forwards named calls to the current Android activity through Unity's Java bridge, and each
 * public method fixes the Java method name and its arguments. On any platform other than Android
 * nothing is sent, and SafeCall_Return gives back the text "null". The wrappers from
 * SendShowTableScreen to SendCloseNative catch failures and log their message. The five wrappers
 * above them let exceptions reach the caller.
 */
using UnityEngine;
public class UnityControl  {

	
    public static void SendSongDone(string senderName, string functionName)
    {
        SafeCall("songDone", senderName, functionName);
    }

    public static void SendBack(string senderName, string functionName)
    {
        SafeCall("backScene", senderName, functionName);
    }

    public static void SendShare()
    {
        SafeCall("share");
    }

    public static void SendFeedback()
    {
        SafeCall("feedBack");
    }

    public static void SendMoreGame()
    {
        SafeCall("moreGame");
    }

    public static void SendShowTableScreen(string sceneName) 
    {
        try
        {
            SafeCall("showTableScreen", sceneName);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void SendShowAll() 
    {
        try
        {
            // An empty string is still passed, so the Java side is called with one string
            // argument.
            SafeCall("ShowAll", string.Empty);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void SendVedioMessgae(string gb_name, string func_name)
    {
        try
        {
            SafeCall("vedioMessgae", gb_name, func_name);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void Statistics(string class_1, string class_2)
    {
        try
        {
            SafeCall("Statistics", class_1, class_2);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void StatisticsTime(string class_1, string class_2,int class_3)
    {
        try
        {
            // Sent under the Java name "count", with the int as a third argument.
            SafeCall("count", class_1, class_2,class_3);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void SendShowExitAD()
    {
        try
        {
            SafeCall("showExitAD", string.Empty);
        }
        catch (System.Exception e)
        {
		      UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }

    public static void SendShowNative(int top,int bottom,int left,int right)
    {
        try
        {
            // The four ints are passed in the order top, bottom, left, right.
            SafeCall("showNative", top,bottom,left,right);
        }
        catch (System.Exception e)
        {
        UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString());
        }
    }
    
    public static void SendCloseNative()
    {
        try
        {
            SafeCall("closeNative");
        }
        catch (System.Exception e)
        {
        UnityEngine.Debug.Log("error.Message.ToString()>>>>>>>>"+e.Message.ToString() );
        }
    }
    public static string SafeCall_Return(string method, params object[] args)
    {
        // Each call builds a new class handle for UnityPlayer and reads its static
        // currentActivity. The activity needs a method of that name whose parameters match args.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass up2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo2 = up2.GetStatic<AndroidJavaObject>("currentActivity");
            return jo2.Call<string>(method, args);
        }
        // Off Android the string "null" is returned, not a null reference.
        return "null";
    }

    public static void SafeCall(string method, params object[] args)
    {
        // Same lookup as SafeCall_Return, but any result is discarded; off Android the call is
        // simply skipped.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass up2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo2 = up2.GetStatic<AndroidJavaObject>("currentActivity");
            jo2.Call(method, args);
        }
    }
}
