/*
 * Checks shortly after startup whether the device can run the Huawei AR engine and records the
 * answer in the static isDeviceSupportHuaweiAREngine. The check runs in a coroutine after a
 * 0.1-second wait and starts itself again while availability is still being determined. When the
 * engine is installed, GameObjectHUAWEIAR is instantiated. When the engine is missing or outdated,
 * an install is requested, and OnApplicationPause repeats that request when the app resumes after
 * a prompt.
 */
using HuaweiARUnitySDK;
using System.Collections;
using UnityEngine;

public class CheckDeviceSupportHuaweiAR : MonoBehaviour
{
    bool installRequested;
    string errorMessage; 
    /// <summary>
    /// Static, so it is shared by every instance; it stays false until a check or an install
    /// reports support.
    /// </summary>
    public static bool isDeviceSupportHuaweiAREngine;

    public GameObject GameObjectHUAWEIAR;

    void Start()
    {
        StartCoroutine(CheckDeviceOnce());
    }

    void RequestInstallEngine()
    {
        try
        {
            // The argument is true on the first request and false once a prompt has been shown.
            ARInstallStatus installStatus = AREnginesApk.Instance.RequestInstall(!installRequested);
            if (installStatus == ARInstallStatus.INSTALLED)
            {
                isDeviceSupportHuaweiAREngine = true;
                return;
            }
            else if (installStatus == ARInstallStatus.INSTALL_REQUESTED)
            {
                // Remembers that an install prompt was shown, so the app checks again when it
                // resumes.
                installRequested = true;
                return;
            }

        }
        catch (ARUnavailableConnectServerTimeOutException e1)
        {
            // Failures are only logged; the support flag is left as it was.
            errorMessage = "Network is not available, retry later!";
            Debug.Log(errorMessage + ":  " + e1);

        }
        catch (ARUnavailableDeviceNotCompatibleException e2)
        {
            errorMessage = "This Device does not support AR!";
            Debug.Log(errorMessage + ":  " + e2);

        }
        catch (ARUnavailableEmuiNotCompatibleException e3)
        {
            errorMessage = "This EMUI does not support AR!";
            Debug.Log(errorMessage + ":  " + e3);

        }
        catch (ARUnavailableUserDeclinedInstallationException e4)
        {
            errorMessage = "User decline installation right now, quit";
            Debug.Log(errorMessage + ":  " + e4);
        }

    }

    void OnApplicationPause(bool pause)
    {
        // Installing takes the user out of the app, so the request is repeated when the app resumes.
        if (!pause && installRequested)
        {
            RequestInstallEngine();
        }
    }

    /// <summary>
    /// 检查
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckDeviceOnce()
    {
        yield return new WaitForSeconds(0.1f);
        ARAvailability availability = AREnginesApk.Instance.CheckAvailability();
        switch (availability)
        {
            case ARAvailability.UNKNOWN_ERROR:
                isDeviceSupportHuaweiAREngine = false;
                break;
            case ARAvailability.UNKNOWN_CHECKING:
                // Still checking: a new coroutine repeats the wait and the check, so polling
                // continues every 0.1 seconds until another result arrives.
                StartCoroutine(CheckDeviceOnce());
                break;
            case ARAvailability.UNKNOWN_TIMED_OUT:
                isDeviceSupportHuaweiAREngine = false;
                break;
            case ARAvailability.UNSUPPORTED_DEVICE_NOT_CAPABLE:
                isDeviceSupportHuaweiAREngine = false;
                break;
            case ARAvailability.UNSUPPORTED_EMUI_NOT_CAPABLE:
                isDeviceSupportHuaweiAREngine = false;
                break;
            case ARAvailability.SUPPORTED_NOT_INSTALLED:
                // Missing or outdated engine: an install is requested instead of marking the
                // device unsupported.
                RequestInstallEngine();
                break;
            case ARAvailability.SUPPORTED_APK_TOO_OLD:
                RequestInstallEngine();
                break;
            case ARAvailability.SUPPORTED_INSTALLED:
                isDeviceSupportHuaweiAREngine = true;
                // The AR object is created only on this branch of the check.
                Instantiate(GameObjectHUAWEIAR);
                break;
          
        }
    }
}
