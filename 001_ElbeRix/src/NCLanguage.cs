/// <summary>
/// Two languages, with English as 0 and Japanese as 1.
/// </summary>
public enum NCLanguage {
    English = 0,
    Japanese = 1
}
