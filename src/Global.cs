/*
 * Static fields shared app-wide; shown callers read deviceId for their server requests.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    public static MonoBehaviour mono = null;
    public static SceneManager scene;

    public static string deviceId = null;
    public static string country = null;
}
