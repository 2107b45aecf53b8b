namespace ObveZa.MonoBehaviour.WWW.Json.Util{
}
