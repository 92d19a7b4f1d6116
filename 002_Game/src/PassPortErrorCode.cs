/// <summary>
/// Passport error codes; only the success code, 0, is defined.
/// </summary>
public enum PassPortErrorCode
{
    PassportErrorSuccess = 0,
}
