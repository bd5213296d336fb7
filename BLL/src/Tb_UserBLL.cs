/*
 * Reads users from the local database and changes the current user's password, first remotely and
 * then locally. UpdatePwd sends MD5 hashes of both passwords to the ChangePwd endpoint. Only when
 * the service reports Done does it store the same MD5 hash of the new password in the local row,
 * so both sides hold matching hashes.
 */
using DAL;
using Model;
using Utility;
using System.Collections.Generic;

namespace BLL
{
    public class Tb_UserBLL : BaseBLL
    {
        private readonly Tb_UserDAL DAL = new Tb_UserDAL(dbType);
        public List<Tb_User> GetAll()
        {
            return DAL.GetList();
        }

        public int GetCount()
        {
            return DAL.GetCount();
        }

        #region 用户信息
        /// <summary>
        /// 用户信息
        /// </summary>
        /// <returns></returns>
        public Tb_User GetItem()
        {
            return DAL.GetItem(new { id = id_user });// tb_user's key is id (no id_user column)
        }
        #endregion

        public Tb_User GetItem(dynamic param)
        {
            return DAL.GetItem(param);
        }

        /// <summary>
        /// 修改密码 本地和云端
        /// </summary>
        /// <param name="new_pwd">新密码</param>
        /// <param name="old_pwd">旧密码</param>
        /// <returns></returns>
        public BaseResult UpdatePwd(string new_pwd, string old_pwd)
        {
            // Fills the result from the service reply: state, data, message and level.
            BaseResult result = new BaseResult();
            var paramD = new Dictionary<string, string>()
            {
                {"id_masteruser" ,id_masteruser},
                {"id_shop" ,id_shop},
                {"id_user" ,id_user},
                {"new_pwd" ,EncryptUtil.Md5(new_pwd)},
                {"old_pwd" ,EncryptUtil.Md5(old_pwd)}
            };
            var ret = DoPost(ApiUrl.ChangePwd, paramD);
            result.Success = ret.State == ServiceState.Done;
            result.Data = ret.Data;
            result.Message.Add(ret.Message);
            result.Level = ret.Level;

            //如果云端修改成功则更新本地密码
            if (result.Success)
            {
                // The local row is looked up by the inherited id_user. If the remote change
                // failed, this block is skipped: the local password stays as it was and the
                // service message is kept. On success, that message is replaced with a fixed
                // confirmation.
                Tb_User user = DAL.GetItem(new { id = id_user });// tb_user's key is id
                user.password = EncryptUtil.Md5(new_pwd);
                DAL.Update(user);

                result.Message.Clear();
                result.Message.Add("密码修改成功，下次登录时请使用新密码");
            }
            return result;
        }
    }

}
