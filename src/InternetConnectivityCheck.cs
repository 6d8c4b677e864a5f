/*
 * A single persistent object polls a web address to track connectivity. Each CheckConnectivity run
 * sends one request with a 5 second timeout. On error it opens the dialog and stops; otherwise it
 * waits checkRate real seconds and starts the next run, so polling continues even while the time
 * scale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class InternetConnectivityCheck : MonoBehaviour
{
    public float checkRate = 1;

    string url = "http://google.com";
    public bool isGameJustOpened;

    [SerializeField]
    private InternetConnectionDialog connectionDialog;
    private bool _isActive;

    public static InternetConnectivityCheck instance;

    public bool IsConneted { get; private set; }

    /// <summary>
    /// Setting false stops polling. Setting true restarts it only when the last result was a
    /// failure, which includes the initial state before any check.
    /// </summary>
    public bool IsActive { get { return _isActive; } set { _isActive = value; if (!value) { StopAllCoroutines(); } else { if (IsConneted == false) { StopAllCoroutines(); StartCoroutine(CheckConnectivity()); } } } }

    private void Awake()
    {
        // A later copy destroys itself, so the first instance keeps polling across scene loads.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }
    private void Start()
    {
        isGameJustOpened = true;
    }

    IEnumerator CheckConnectivity()
    {
        UnityWebRequest request = new UnityWebRequest(url);

        request.timeout = 5;

        // Wait until the download is done
        yield return request.SendWebRequest();

        IsConneted = (request.error == null);

        if (!IsConneted)
        {
            connectionDialog.Open();
            StopAllCoroutines();
            yield break;
        }

        yield return new WaitForSecondsRealtime(checkRate);

        StartCoroutine(CheckConnectivity());
    }
  
    
}
