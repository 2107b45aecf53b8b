namespace ObveZa.MonoBehaviour.WWW.Json.Data{
}
