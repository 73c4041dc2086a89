/*
 * Holds a login user name and password and copies them into a dbLoginUser record for the local
 * store.
 */
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class LoginUserEntity
    {
        /// <summary>
        /// 登录用户
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get; set; }
        public LoginUserEntity()
        {

        }
        public LoginUserEntity(string UserName, string Password)
        {
            this.UserName = UserName;
            this.Password = Password;
        }
        /// <summary>
        /// Returns a new dbLoginUser, so later changes to this entity do not touch the returned
        /// record.
        /// </summary>
        public dbLoginUser ParseTodb()
        {
            var tmp = new dbLoginUser()
            {
                UserName = this.UserName,
                Password = this.Password
            };
            return tmp;
        }
    }
}
