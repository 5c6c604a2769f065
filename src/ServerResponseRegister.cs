/// <summary>
/// Class to deliver the response for registering in server
/// </summary>
public class ServerResponseRegister
{
    public string UserToken { get; set; }
    public string ReferralCode { get; set; }
    public string Message { get; set; }
    public bool HasError { get; set; }
}
