/// <summary>
/// A Facebook friend of the user who has the game installed, as the friend list shows them.
/// </summary>
public class FacebookFriendData
{
    public string id;
    public string name;
    public string pictureUrl;
}
