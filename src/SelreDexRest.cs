/*
 * Sends AES-encrypted form posts to the platform endpoint and passes the decrypted reply, tagged
 * with the caller's id, to subscribers of OnRalvarenResponse. The singleton is found or created
 * lazily, and it installs a process-wide certificate validation callback. post runs HttpsPost on
 * the calling thread. HttpsPost encrypts the JSON and wraps it in a url-encoded body with the
 * service name, function and plaintext length. It writes that body to a new POST request and
 * buffers the whole reply before decrypting it.
 */
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using MadUtil;
using UnityEngine;
using UnityEngine.Networking;

public class SelreDexRest : MonoBehaviour
{
    /// <summary>
    /// The URL is read from NetworkingManager on each request, so a changed PlatformUrl applies to
    /// the next call.
    /// </summary>
    private static string url { get { return NetworkingManager.PlatformUrl; } }
    private const int ivSize = 32;
    public const string serviceName = "zzangmaker";
    public const string ralvarenKey = "YOUR_SERVICE_KEY";

    /// <summary>
    /// Subscribers receive either decrypted JSON or a message beginning "request error".
    /// </summary>
    public delegate void SelreDexRestDelegate(int id, string resJson);
    public event SelreDexRestDelegate OnRalvarenResponse;

    private static SelreDexRest _instance = null;
    private static GameObject container;

    public static SelreDexRest Instance
    {
        get
        {
            bool foundOrCreated = false;
            // It looks for an existing component in the scene first. Only if none exists does it
            // create a GameObject named SelreDexRest that survives scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SelreDexRest)) as SelreDexRest;
                foundOrCreated = true;
            }

            if (_instance == null)
            {
                container = new GameObject();
                container.name = "SelreDexRest";

                DontDestroyOnLoad(container);
                _instance = container.AddComponent(typeof(SelreDexRest)) as SelreDexRest;
                foundOrCreated = true;
            }

            if (foundOrCreated)
            {
                // Set only on the access that finds or creates the instance, this callback accepts
                // a certificate only when no SSL policy errors are reported. It replaces any
                // callback assigned elsewhere in the process.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            }

            return _instance;
        }
    }

    private HttpWebRequest getRequest()
    {
        // Each call builds a new request object, since an HttpWebRequest serves a single request.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        return request;
    }

    public void post(int id, string funcName, string jsonStr)
    {
        HttpsPost(id, funcName, jsonStr);
    }

    private void HttpsPost(int id, string funcName, string jsonStr)
    {
        // 요청에 보낼 데이터(의문문 포함 형태)
        string encryptJson = MadUtil.MadCrypt.AESEncrypt256(jsonStr, ralvarenKey, ivSize);

        string jsonBody = "serviceName=" + serviceName;
        jsonBody += "&function=" + funcName;
        jsonBody += "&data=" + encryptJson;
        // length is the character count of the plaintext JSON, not of the encrypted data, so "{}"
        // sends length=2.
        jsonBody += "&length=" + jsonStr.Length;

        // 보낼 데이터를 byte화
        byte[] buff = Encoding.UTF8.GetBytes(jsonBody);

        #region Https 요청
        // ContentLength must equal the number of bytes written to the request stream below.
        HttpWebRequest request = getRequest();

        // 보낼 Body 데이터 사이즈 입력
        request.ContentLength = buff.Length;

        // 보낼 Body 데이터 삽입
        using (Stream reqStream = request.GetRequestStream())
        {
            reqStream.Write(buff, 0, buff.Length);
        }

        // 응답을 받아오기
        string readText;
        // GetResponse blocks until the server replies. Errors it throws are not caught here and
        // reach the caller of post.
        WebResponse resp = request.GetResponse();

        // Https 응답 취득
        if (resp != null)
        {
            // Https에서 받아온 응답 내용의 스트림
            using (MemoryStream ms = new MemoryStream())
            {
                // 응답 내용 스트림에 담기
                using (Stream respStream = resp.GetResponseStream())
                {
                    // Copies the response in 4096-byte chunks until Read returns 0, which marks
                    // the end of the stream.
                    byte[] data = new byte[4096];
                    int size = 0;
                    while ((size = respStream.Read(data, 0, data.Length)) != 0)
                    {
                        ms.Write(data, 0, size);
                    }
                }

                // 데이터 리스너가 등록이 안되어 있을경우 예외처리.
                if (OnRalvarenResponse == null)
                    return;

                // 응답 스트림에 데이터가 있을경우
                if (ms.Length > 0)
                {
                    // The whole body is decoded as UTF-8 and then decrypted with the same key and
                    // IV size used for the request.
                    readText = Encoding.UTF8.GetString(ms.ToArray());
                }
                else//데이터가 없을경우
                {
                    OnRalvarenResponse.Invoke( id, "request error : response length <= 0" );
                    return;
                }

                // 암호화된 JSON Data 복호화 진행
                string resJson = MadUtil.MadCrypt.AESDecrypt256(readText, ralvarenKey, ivSize);

                // 데이터 수신 처리
                OnRalvarenResponse.Invoke( id, resJson);
            }
        }
        else //Https 응답이 NULL일 경우
        {
            OnRalvarenResponse.Invoke( id, "request error : response == null" );
        }
        #endregion
    }
}
