/*
 * Runs the launcher screen as a small state machine driven by Update. Awake finds the UI children,
 * deletes earlier APK files and sets the VersionCheck state. The VersionCheck coroutine then moves
 * straight to Complete, which shows a flashing touch prompt; ClickScreen hands over to the login
 * UI. A separate download path (LauncherDownloadStart, then Load, then SaveFile) fetches an APK
 * while Update draws progress from the shared mWWW, and any error recorded in mErrorMessage
 * becomes a quit popup. Static helpers provide TripleDES with Base64 strings and MD5 hex digests.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LauncherUI : MonoBehaviour
{
    /// <summary>
    /// None is the idle state; Update does nothing for it, so each other state can act once and
    /// then hand off.
    /// </summary>
    private enum Progress
    {
        VersionCheck,
        Downloading,
        Complete,
        Error,
        None,
    }

    static string mClientVersion = null;

    readonly string PatchURL = "http://203.0.113.10:2100/PCW/";

    readonly string ApkVersionFile = "latest.txt";

    readonly string NewLauncherDownloadText = "새 APK를 다운받는 중입니다.";

    WWW mWWW = null;
    /// <summary>
    /// Persistent data path with a trailing slash; file names are appended to it directly.
    /// </summary>
    static string mSavedDataPath;
    Progress meProgress = Progress.None;
    UILabel mVersionLabel = null;
    GameObject mDownloadObject = null;
    UISprite mDownloadProgress = null;
    UILabel mDownloadLabel = null;
    UILabel mStateTextLabel;
    GameObject mTouch;
    float mfFlash;
    /// <summary>
    /// Set by Load and SaveFile; LauncherDownloadStart checks it to enter Error, and Update's Error
    /// case matches its text.
    /// </summary>
    string mErrorMessage = null;

    public void ClickScreen()
    {
        // The collider is disabled first so further taps cannot trigger the hand-off again.
        mTouch.GetComponent<BoxCollider>().enabled = false;
        LoginRootUI.HideAllShowUI(LoginRootUI.UIType.Login);
    }

    /// <summary>
    /// No network request is made here; the coroutine only shows the check message and calls
    /// SetComplete in the same frame.
    /// </summary>
    IEnumerator VersionCheck()
    {
        mStateTextLabel.gameObject.SetActive(true);
        mStateTextLabel.text = LM.GetMsg(LM.VERSION_CHECK);

        SetComplete();

        yield break;
    }

    /// <summary>
    /// Returns the first line of the saved version file, or null if the file is empty.
    /// File.OpenText throws if the file does not exist.
    /// </summary>
    private string GetDownloadApkVersion()
    {
        string strVersion = string.Empty;

        using (StreamReader reader = File.OpenText(mSavedDataPath + ApkVersionFile))
        {
            strVersion = reader.ReadLine();

            reader.Close();
        }

        return strVersion;
    }

    /// <summary>
    /// Entering Downloading makes Update poll mWWW for the progress bar. The APK is fetched from
    /// PatchURL plus Version and ".apk" and saved under the same name in the data path. On success
    /// the saved file is opened through Application.OpenURL; on failure the Error state lets Update
    /// show the popup.
    /// </summary>
    IEnumerator LauncherDownloadStart(string Version)
    {
        mStateTextLabel.gameObject.SetActive(true);
        mStateTextLabel.text = NewLauncherDownloadText;

        mDownloadObject.SetActive(true);

        mDownloadProgress.fillAmount = 0.0f;

        meProgress = Progress.Downloading;

        string apkname = Version + ".apk";

        yield return StartCoroutine(Load(PatchURL, apkname));

        if (string.IsNullOrEmpty(mErrorMessage) == false)
        {
            meProgress = Progress.Error;
            yield break;
        }

        meProgress = Progress.None;
        Application.OpenURL(mSavedDataPath + apkname);
    }

    void SetComplete()
    {
        meProgress = Progress.Complete;
        mStateTextLabel.gameObject.SetActive(true);
        mStateTextLabel.text = LM.GetMsg(LM.TOUCH_THE_SCREEN);
        mTouch.SetActive(true);
        mDownloadObject.SetActive(false);
    }

    /// <summary>
    /// mWWW stays assigned while the request runs so Update can read its progress, and is set to
    /// null afterwards so Update shows 100%. The using statement disposes the object it captured,
    /// so nulling mWWW on the error branch still disposes the request.
    /// </summary>
    IEnumerator Load(string Path, string Name)
    {
        if (string.IsNullOrEmpty(Name))
        {
            Debug.LogError("string is null or empty");
            mErrorMessage = "string is null or empty";
            yield break;
        }

        using (mWWW = new WWW(Path + Name))
        {
            yield return mWWW;

            while (mWWW.isDone == false)
                yield return null;

            if (mWWW.error == null)
            {
                SaveFile(Name, mWWW.bytes);
            }
            else
            {
                Debug.Log(mWWW.url);
                Debug.Log(mWWW.error);
                mErrorMessage = mWWW.error;
                mWWW = null;
                yield break;
            }
        }

        mWWW = null;
    }

    /// <summary>
    /// For Name "sub/a.apk", the split gives two parts, so Dir becomes the data path plus "sub";
    /// that folder is created if needed and the bytes go to the data path plus "sub/a.apk". A plain
    /// name leaves Dir as the data path itself.
    /// </summary>
    void SaveFile(string Name, byte[] _Data)
    {
        if (string.IsNullOrEmpty(Name))
        {
            Debug.LogError("string is null or empty");
            mErrorMessage = "string is null or empty";
            return;
        }

        string Dir = mSavedDataPath;

        // / 가 포함된 파일명이 포함된 경우는 존재하지 않는 폴더를 만들어준다.
        if (Name.Split('/').Length > 1)
        {
            Dir += Name.Remove(Name.LastIndexOf('/'));
        }

        if (Directory.Exists(Dir) == false)
            Directory.CreateDirectory(Dir);

        File.WriteAllBytes(mSavedDataPath + Name, _Data);
    }

    /// <summary>
    /// TripleDES for encryption
    /// </summary>
    public static string TripleDESFromString(string _Value, byte[] _Key, byte[] _IV)
    {
        if (string.IsNullOrEmpty(_Value))
        {
            Debug.LogError("string is null or empty");
            return null;
        }

        if (_Key == null)
        {
            Debug.LogError("Key Error");
            return null;
        }

        if (_IV == null)
        {
            Debug.LogError("IV Error");
            return null;
        }

        byte[] value = System.Text.Encoding.UTF8.GetBytes(_Value);
        System.Security.Cryptography.SymmetricAlgorithm symmetricAlgorithm = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
        System.Security.Cryptography.ICryptoTransform symmetricTransform = symmetricAlgorithm.CreateEncryptor(_Key, _IV);
        byte[] transformed = symmetricTransform.TransformFinalBlock(value, 0, value.Length);
        string result = System.Convert.ToBase64String(transformed);

        return result;
    }

    /// <summary>
    /// Inverse of TripleDESFromString and needs the same key and IV. Text that is not Base64 throws
    /// FormatException, and a wrong key usually fails on padding with a CryptographicException.
    /// </summary>
    public static string StringFromTripleDES(string _Value, byte[] _Key, byte[] _IV)
    {
        if (string.IsNullOrEmpty(_Value))
        {
            Debug.LogError("string is null or empty");
            return null;
        }

        if (_Key == null)
        {
            Debug.LogError("Key Error");
            return null;
        }

        if (_IV == null)
        {
            Debug.LogError("IV Error");
            return null;
        }

        byte[] value = System.Convert.FromBase64String(_Value);
        var symmetricAlgorithm = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
        var symmetricTransform = symmetricAlgorithm.CreateDecryptor(_Key, _IV);
        byte[] transformed = symmetricTransform.TransformFinalBlock(value, 0, value.Length);
        string result = System.Text.Encoding.UTF8.GetString(transformed);

        return result;
    }

    /// <summary>
    /// MD5 for error check
    /// </summary>
    public static string MD5FromString(string _Value)
    {
        if (string.IsNullOrEmpty(_Value))
        {
            Debug.LogError("string is null or empty");
            return null;
        }

        System.Text.UTF8Encoding UE = new System.Text.UTF8Encoding();
        byte[] Buffers = UE.GetBytes(_Value);
        System.Security.Cryptography.MD5 MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] Result = MD5.ComputeHash(Buffers);

        string strResult = string.Empty;

        foreach (byte b in Result)
        {
            strResult += b.ToString("x2");
        }

        return strResult;
    }

    /// <summary>
    /// Returns null when the file does not exist; otherwise the result uses the same 32-character
    /// lowercase hex format as MD5FromString.
    /// </summary>
    public static string MD5FromFile(string _FileName)
    {
        if (string.IsNullOrEmpty(_FileName))
        {
            Debug.LogError("string is null or empty");
            return null;
        }

        if (File.Exists(_FileName) == false)
            return null;

        using (FileStream stream = new FileStream(_FileName, FileMode.Open))
        {
            System.Security.Cryptography.MD5 MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] Result = MD5.ComputeHash(stream);
            stream.Close();

            string strResult = string.Empty;

            foreach (byte b in Result)
            {
                strResult += b.ToString("x2");
            }

            return strResult;
        }
    }

    /// <summary>
    /// Needs a scene object named "VersionCheck" carrying the VersionCheck component. Enabling the
    /// collider here re-arms the touch area that ClickScreen disables.
    /// </summary>
    public void Init()
    {
        VersionCheck vc = GameObject.Find("VersionCheck").GetComponent<VersionCheck>();

        mClientVersion = vc.Version;
        mVersionLabel.text = mClientVersion;
        NetworkManager.Instance.mServerVersion = vc.ServerVersion;

        mTouch.GetComponent<BoxCollider>().enabled = true;
    }

    void Awake ()
    {
        // Keeps the screen awake so a long download is not interrupted by sleep.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        mVersionLabel = transform.FindChild("VersionLabel").GetComponent<UILabel>();

        mDownloadObject = transform.FindChild("ProgressBackSprite").gameObject;
        mDownloadProgress = mDownloadObject.transform.FindChild("ProgressSprite").GetComponent<UISprite>();
        mDownloadLabel = mDownloadObject.transform.FindChild("ProgressLabel").GetComponent<UILabel>();
        mDownloadObject.SetActive(false);

        mStateTextLabel = transform.FindChild("StateTextLabel").GetComponent<UILabel>();
        mStateTextLabel.gameObject.SetActive(false);
        // GameObject.Find only returns active objects, so "Touch" must be found before it is
        // deactivated on the next line.
        mTouch = GameObject.Find("Touch");
        mTouch.SetActive(false);

        mSavedDataPath = Application.persistentDataPath + "/";

        // 기존에 다운받았던 APK 파일은 모두 삭제한다.
        string[] strFiles = Directory.GetFiles(mSavedDataPath, "*.apk");

        foreach (string strFile in strFiles)
        {
            File.Delete(strFile);
        }

        // The first Update then starts the version check.
        meProgress = Progress.VersionCheck;
    }

    // Use this for initialization
    void Start () 
	{

    }

    // Update is called once per frame
    void Update () 
	{
        if (GameManager.Instance.GetBackKeyDown(gameObject))
        {
            GameManager.Instance.ShowExitPopup();
        }

        switch (meProgress)
        {
            case Progress.VersionCheck:
                // The state is cleared before the coroutine starts so the check begins only once.
                meProgress = Progress.None;
                StartCoroutine(VersionCheck());
                break;

            case Progress.Downloading:
                if (mWWW != null)
                {
                    mDownloadProgress.fillAmount = mWWW.progress;
                    // Progress runs from 0 to 1 and the label shows one decimal place: a progress
                    // of 0.4567 reads "45.7%".
                    mDownloadLabel.text = (mWWW.progress * 100).ToString("f1") + "%";
                }
                else
                {
                    mDownloadProgress.fillAmount = 1.0f;
                    mDownloadLabel.text = "100.0%";
                }
                break;

            case Progress.Complete:
                // mfFlash advances 3 radians per second. The degree test is equivalent to mfFlash
                // ≥ 2π, which keeps the value small. Because |sin| repeats every π radians, the
                // label pulses about every π/3 ≈ 1.05 seconds.
                mfFlash += GameManager.GetDeltaTime() * 3;

                if (mfFlash * 180 / Mathf.PI >= 360)
                    mfFlash -= 2 * Mathf.PI;

                mStateTextLabel.alpha = Mathf.Abs(Mathf.Sin(mfFlash));
                break;

            case Progress.Error:
                // The failure is classified by matching text in the error message or by missing
                // connectivity. Every popup's OK button quits the application.
                if (mErrorMessage.Contains("ETIMEDOUT") || (Application.internetReachability == NetworkReachability.NotReachable))
                {
                    GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, "통신 상태가 원할하지 않습니다.\n통신 상태를 점검 후,\n재실행 해주시기 바랍니다.", Application.Quit, null);
                }
                else if (mErrorMessage.Contains("Available free space is low."))
                {
                    GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, "저장소 공간이 부족합니다.\n저장소 공간을 확보하신 후,\n재실행 해주시기 바랍니다.", Application.Quit, null);
                }
                else
                {
                    GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, "패치 도중 오류가 발생했습니다.\n재실행 해주시기 바랍니다.\n" + mErrorMessage, Application.Quit, null);
                }

                // Returning to None shows the popup only once.
                meProgress = Progress.None;
                break;
        }
	}
}
