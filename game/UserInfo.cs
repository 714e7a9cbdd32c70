/*
 * Plain data record of a user account's fields, all held as strings.
 */
using UnityEngine;

public class UserInfo {
    public string userId;
    public string email;
    public string userName;
    public string password;
    public string ecSalt;
    public string parentId;
    public string isValidated;
    public string faceUrl;
}
