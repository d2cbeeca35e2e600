/*
 * Settings holder for username and password rules. The empty constructor leaves every flag false
 * and both numbers zero.
 */
namespace GarteLix.Models
{
    public class CustomerSettingModel
    {
        public bool UsernamesEnabled { get; set; }
        public bool CheckUsernameAvailabilityEnabled { get; set; }
        public bool AllowUsersToChangeUsernames { get; set; }
        public int PasswordMinLength { get; set; }
        public int PasswordRecoveryLinkDaysValid { get; set; }

        public CustomerSettingModel() { }


    }
}
