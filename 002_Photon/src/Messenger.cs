/// <summary>
/// Order defines each code's integer value, so new codes should be appended at the end.
/// </summary>
public enum MessageCode {
    UserChanged,
    LanguageChanged,
    SceneChanged,
}

/// <summary>
/// Implemented by types that supply per-platform data.
/// </summary>
public interface IPlatformed {
    PlatformsData GetPlatformsData();
}
