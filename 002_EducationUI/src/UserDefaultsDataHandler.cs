/*
 * Stores unencrypted user data in the "userDefaults" table and reloads it on init; DropDB replaces
 * the data with an empty dictionary and saves it at once.
 */
using GameLib;

sealed class UserDefaultsDataHandler : DataHandler<UserDefaultsDataHandler> 
{
    public override EncryptType encryptType => EncryptType.None;

    public override void DropDB()
    {
        _userData = new System.Collections.Generic.Dictionary<string, object>();
        SaveUserData();
    }

    protected override void OnInit()
    {
        _configRelativeURL = null;
        _tableName = "userDefaults";
        ReloadUserData();
    }
}
