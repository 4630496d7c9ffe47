/// <summary>
/// Instagram post outcomes numbered 0 to 4, RESULT_OK being 0.
/// </summary>
public enum InstagramPostResult
{
    RESULT_OK = 0,
    NO_APPLICATION_INSTALLED = 1,
    USER_CANCELLED = 2,
    SYSTEM_VERSION_ERROR = 3,
    INTERNAL_EXCEPTION = 4
}
