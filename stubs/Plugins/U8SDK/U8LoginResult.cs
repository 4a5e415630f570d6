// Stand-in for U8SDK (U8LoginResult): what a sign-in answers: whether it worked, the platform user id and the session token.
public class U8LoginResult
{
    public bool isSuc;
    public string userID;
    public string token;
}
