/*
 * Downloads images by URL and stores each as {iconID}.png under Application.persistentDataPath,
 * then notifies listeners through OnImageChanged. GET starts the request plus a coroutine on this
 * object that waits for it. The returned WWW lets callers watch the same request. GetIconPath
 * gives the path used for writing, so readers can load the saved file, and failed requests are
 * only logged, with no callback.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// 控制从网络拉取并写入本地icon的系统，提供回调工具.
/// </summary>
public class NetImageHelper : MonoBehaviour {

    /// <summary>
    /// 数值变化的回调类型，切换图片时触发.
    /// </summary>
    /// <param name="iconID"></param>
    public delegate void ChangeDelegate(string iconID);
    /// <summary>
    /// 所有图片变更时触发回调，参数为图片ID
    /// </summary>
    public ChangeDelegate OnImageChanged;

    // 脚本实例
    private static NetImageHelper _instance = null;
    public static NetImageHelper Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！NetImageHelper");
            return;
        }
        Debug.Log("实例化 NetImageHelper");
        _instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 从网络拉取图片，写入持久化数据目录下的 {iconID}.png 文件
    /// </summary>
    /// <param name="iconUrl">icon下载链接</param>
    /// <param name="iconID">icon的全局唯一id</param>
    /// <returns></returns>
    public WWW GET(string iconUrl, string iconID)
    {
        Debug.Log("请求icon=" + iconID + " iconUrl=" + iconUrl);
        WWW www = new WWW(iconUrl);
        StartCoroutine(WaitForRequest(www, iconID));
        return www;
    }

    private IEnumerator WaitForRequest(WWW www, string iconID)
    {
        // Suspends until the download finishes, whether it succeeds or fails.
        yield return www;

        if (www.error != null)
        {
            Debug.Log("数据请求错误！" + www.url + "/" + www.error);
        }
        else
        {
            string path = GetIconPath(iconID);
            if (File.Exists(path))
            {
                // 当文件存在时，Unity会采用覆盖的方式写文件，可能造成之前的图为空或变形的问题
                File.Delete(path);
            }
            // Writes the raw downloaded bytes without checking that they form a PNG.
            File.WriteAllBytes(path, www.bytes);
            Debug.Log("保存icon=" + iconID + " iconPath=" + path);
            if (OnImageChanged != null)
            {
                // Fires only after the file is written, so a listener can read it straight from
                // GetIconPath.
                OnImageChanged(iconID);
            }
        }
    }
    public string GetIconPath(string iconID)
    {
        // For example, iconID "a1" yields the persistent data directory joined with "a1.png".
        return System.IO.Path.Combine(Application.persistentDataPath, iconID + ".png");
    }
}
