/// <summary>
/// Result of one gift-code check: its status, the server message on failure, and the diamonds
/// awarded on success.
/// </summary>
public class GiftCodeResponse
{
    public Status status;
    public string message;
    public int diamond;
    
    public enum Status
    {
        Ok = 0,
        NoCode = 1,
        Invalid = 2,
        Failed = 3,
        Expired = 4,
        Unknown = 5
    }
}
