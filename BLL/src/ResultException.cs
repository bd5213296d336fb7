/*
 * Exception that carries a BaseResult, so code that catches it can return Result directly. Each
 * constructor fills the result's message, Success, Level and Data, except the one taking a
 * BaseResult, which wraps that object unchanged.
 */
using System;

namespace BLL
{
    [System.Diagnostics.DebuggerDisplay("Level = {Result.Level}, Message = {Message}")]
    public class ResultException : Exception
    {
        private Model.BaseResult _Result = new Model.BaseResult();

        /// <summary>
        /// Uses the framework's default exception message and marks the result as Alert, while the
        /// message-taking constructors use Error.
        /// </summary>
        public ResultException() : base()
        { 
            this._Result.Message.Add(base.Message);
            this._Result.Success = false;
            this._Result.Level = Model.Enums.ErrorLevel.Alert;
            this._Result.Data = null;
        }

        public ResultException(string message) : base(message) 
        { 
            this._Result.Message.Add(message);
            this._Result.Success = false;
            this._Result.Level = Model.Enums.ErrorLevel.Error;
            this._Result.Data = null;
        }
        public ResultException(string message, Object data)
            : base(message)
        {
            this._Result.Message.Add(message);
            this._Result.Success = false;
            this._Result.Level = Model.Enums.ErrorLevel.Error;
            this._Result.Data = data;
        }
        /// <summary>
        /// The base message is the result's first message, or a fixed fallback text when the list
        /// is empty; Success, Level and Data stay as the caller set them.
        /// </summary>
        public ResultException(Model.BaseResult br) : base(br.Message.Count > 0 ? br.Message[0].ToString() : "未知错误!")
        { 
            this._Result = br;
        }
        public ResultException(string message, Model.Enums.ErrorLevel level) : base(message) 
        {
            this._Result.Message.Add(message);
            this._Result.Success = false;
            this._Result.Level = level;
            this._Result.Data = null;
        }

        public override string Message
        {
            get
            {
                // Reads the result's first message on every call, so later changes to a wrapped
                // result's message list show up here.
                if (this._Result.Message.Count > 0)
                {
                    return this._Result.Message[0].ToString();
                }
                else return base.Message;
            }
        }

        public Model.BaseResult Result 
        {
            get
            {
                return this._Result;
            }
        }
    }
}
