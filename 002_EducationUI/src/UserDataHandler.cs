/// <summary>
/// Binds UserConfig and UserData to the "user" module through SimpleDataHandler.
/// </summary>
public class UserDataHandler:SimpleDataHandler<UserConfig,UserData,UserDataHandler>
{
    public override string module => "user";
}
