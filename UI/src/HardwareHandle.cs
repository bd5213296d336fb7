/*
 * Turns a checkout event (VoiceType) into a sound prompt and, when a serial port is configured, a
 * lamp signal. AsyncCall starts a playback thread on every call and a lamp thread only when
 * ComName yields a port name; the two threads run independently. Playback picks wav files from the
 * application's wav folder, and for PayOk it also speaks the amount as one file per character
 * produced by ToCapital. The lamp thread sends hex command codes through Send, which opens the
 * shared static serial port on first use and leaves it open.
 */
using BLL;
using log4net;
using Model;
using Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Media;

namespace UI
{
    //物理硬件处理类
    public class HardwareHandle
    {
        private static ILog Log = log4net.LogManager.GetLogger("SYSLOG");//日志接口对象
        /// <summary>
        /// Shared by all instances and opened lazily by Send; it is also the lock object that keeps
        /// lamp sequences from interleaving.
        /// </summary>
        private static SerialPort serialPort = new SerialPort();
        /// <summary>
        /// Static cache for the port name; it stays null until a setting yields one, so ComName
        /// queries the settings again on each access until then.
        /// </summary>
        private static string _comName;

        private string ComName
        {
            get
            {
                if (string.IsNullOrEmpty(_comName))
                {
                    // The setting value is split on '|' and only its second part is used; for
                    // example "1|COM3" gives COM3, while "1|0" or a value without '|' leaves no
                    // port.
                    string comName = new Ts_LocalBLL().Get().FirstOrDefault(t => t.bm == "self_set_is_ssd")?.value;
                    if (!string.IsNullOrEmpty(comName))
                    {
                        string[] strArr = comName.Split('|');
                        if (strArr.Length > 1 && strArr[1] != "0")
                        {
                            _comName = strArr[1];
                        }
                    }
                }
                return _comName;
            }
        }

        /// <summary>
        /// 调用串口
        /// </summary>
        /// <param name="str"></param>
        private bool Send(string str)
        {
            try
            {
                if (!serialPort.IsOpen)
                {//串口未打开是，打开串口
                    //根据本地设备设置，设置串口参数
                    serialPort.PortName = ComName;
                    // These parameters only take effect when the port is opened, so a port that is
                    // already open keeps the settings it was opened with.
                    serialPort.BaudRate = 9600;
                    serialPort.DataBits = 8;
                    serialPort.StopBits = StopBits.One;
                    serialPort.Parity = Parity.None;
                    //设定握手状态
                    serialPort.Handshake = Handshake.None;
                    // A write that blocks longer than 500 ms throws, and the catch turns that into
                    // a false result.
                    serialPort.WriteTimeout = 500;
                    serialPort.Open();
                }

                // For example "AA12" becomes the two bytes 0xAA and 0x12.
                byte[] sendbuf = StrToHexByte(str);
                serialPort.Write(sendbuf, 0, sendbuf.Count());
                return true;
            }
            catch (Exception e)
            {
                Log.Error("               调用串口错误：" + e);
                return false;
            }
        }
        //将字符转换成byte数组
        private byte[] StrToHexByte(string hexString)
        {
            // Spaces are removed first, so "AA 12" and "AA12" give the same bytes; each remaining
            // pair of characters is parsed as one base-16 byte.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        /// <summary>
        /// 异步播放
        /// </summary>
        /// <param name="bm">播放的语音设置</param>
        public void AsyncCall(VoiceType bm, decimal amount = 0)
        {
            //开启灯音线程
            if (!string.IsNullOrEmpty(ComName))
            {
                // ComName is checked before the thread starts, so no lamp thread is created
                // without a configured port; AsyncCallLight also checks it again itself.
                Thread lightThread = new Thread(() => AsyncCallLight(bm, amount));
                lightThread.Start();
            }
            //Music线程
            Thread playThread = new Thread(() => PlayAsync(bm,amount));
            // Playback starts whether or not a port exists, so sound works without lamp hardware;
            // neither thread is awaited.
            playThread.Start();
        }
        /// <summary>
        /// 音频播放线程
        /// </summary>
        /// <param name="bm"></param>
        private void PlayAsync(VoiceType bm, decimal amount)
        {
            string wavPath = AppDomain.CurrentDomain.BaseDirectory + "wav\\";
            List<string> lstWav = new List<string>();
            // A VoiceType with no case here leaves the list empty, so nothing plays.
            switch (bm)
            {
                #region 设置播放哪个wav
                case VoiceType.SMOk:
                    lstWav.Add("smspok.wav");
                    break;
                case VoiceType.SMFailed:
                    lstWav.Add("smspfail.wav");
                    break;
                case VoiceType.PayOk:
                    lstWav.Add("paydz.wav");
                    try
                    {
                        // ToCapital runs before the loop, so if it throws, only paydz.wav plays.
                        // For 12.5 it gives "1十2.5元", so 1.wav, 十.wav, 2.wav, the point's file,
                        // 5.wav and 元.wav follow paydz.wav.
                        foreach (char item in ToCapital(amount).ToArray())
                        {
                            lstWav.Add(string.Format("{0}.wav", item));
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.Message);
                    }
                    break;
                case VoiceType.PayFailed:
                    lstWav.Add("payfail.wav");
                    break;
                case VoiceType.PayCancel:
                    lstWav.Add("paycancel.wav");
                    break;
                case VoiceType.SMPayFailed:
                    lstWav.Add("smpayfail.wav");
                    break;
                case VoiceType.SMPayOk:
                    lstWav.Add("smpayok.wav");
                    break;
                case VoiceType.SMNotFind:
                    lstWav.Add("smspnotfind.wav");
                    break;
                case VoiceType.InputHY:
                    lstWav.Add("inputhy.wav");
                    break;
                case VoiceType.InputCzk:
                    lstWav.Add("inputczk.wav");
                    break;
                case VoiceType.DelSPAll:
                    lstWav.Add("delspall.wav");
                    break;
                case VoiceType.DelSP:
                    lstWav.Add("delsp.wav");
                    break;
                case VoiceType.CzkNum:
                    lstWav.Add("czkyebz.wav");
                    break;
                case VoiceType.EwmExit:
                    lstWav.Add("ewmexit.wav");
                    break;
                case VoiceType.CzkNotFind:
                    lstWav.Add("czknotfind.wav");
                    break;
                case VoiceType.HyNotFind:
                    lstWav.Add("hynotfind.wav");
                    break;
                case VoiceType.PasswordError:
                    lstWav.Add("passworderror.wav");
                    break;
                    #endregion
            }
            foreach (var item in lstWav)
            {
                // Missing files are skipped without notice, so a digit or unit without a wav file
                // simply drops out of the spoken amount.
                if (System.IO.File.Exists(wavPath + item))
                {
                    using (var player = new SoundPlayer(wavPath + item))
                    {
                        player.Load();
                        // With several files, PlaySync blocks until each one ends so they play in
                        // order; a single prompt uses Play, which returns without waiting.
                        if (lstWav.Count > 1)
                        {
                            player.PlaySync();
                        }
                        else
                        {
                            player.Play();
                        }
                    }
                }
            }
            Thread.CurrentThread.Abort();
        }
        /// <summary>
        /// 灯光音响开关
        /// </summary>
        /// <param name="bm"></param>
        private void AsyncCallLight(VoiceType bm, decimal amount = 0)
        {
            // Maps the event to one command code and a hold time in milliseconds; each case adds
            // exactly one entry.
            Dictionary<string, int> dicVoice = new Dictionary<string, int>();
            switch (bm)
            {
                case VoiceType.SMOk:
                    dicVoice.Add("AA12", 500);
                    break;
                case VoiceType.SMFailed:
                    dicVoice.Add("AA11", 500);
                    break;
                case VoiceType.PayOk:
                    dicVoice.Add("AA14", 2000);
                    break;
                case VoiceType.PayFailed:
                    dicVoice.Add("AA11", 2000);
                    break;
                case VoiceType.PayCancel:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.SMPayFailed:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.SMPayOk:
                    dicVoice.Add("AA12", 0);
                    break;
                case VoiceType.SMNotFind:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.InputHY:
                    dicVoice.Add("AA12", 0);
                    break;
                case VoiceType.InputCzk:
                    dicVoice.Add("AA12", 0);
                    break;
                case VoiceType.DelSPAll:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.DelSP:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.CzkNum:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.EwmExit:
                    dicVoice.Add("AA14", 2000);
                    break;
                case VoiceType.CzkNotFind:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.HyNotFind:
                    dicVoice.Add("AA11", 0);
                    break;
                case VoiceType.PasswordError:
                    dicVoice.Add("AA11", 0);
                    break;
            }
            // A VoiceType with no case leaves the dictionary empty, so kvp is the default pair
            // with a null key and a zero wait.
            var kvp = dicVoice.FirstOrDefault();
            int waiteTime = kvp.Value;
            if (string.IsNullOrEmpty(ComName))
            {
                Thread.CurrentThread.Abort();
                return;
            }

            // Sends "AA00" before the command code and again after the wait. A failed send ends
            // the thread, so the later codes are never sent. One lamp thread at a time uses the
            // port, so a second event's sequence follows the first one's.
            lock (serialPort)
            {
                if (!Send("AA00"))
                {
                    Thread.CurrentThread.Abort();
                    return;
                }

                // A 100 ms pause separates the AA00 code from the command code.
                Thread.Sleep(100);
                if (!Send(kvp.Key))
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                // Most events give a zero wait, which is raised to 500 ms, so every command is
                // held for at least half a second before the closing AA00.
                if (waiteTime <= 0)
                    waiteTime = 500;
                Thread.Sleep(waiteTime);
                Send("AA00");
            }
            Thread.CurrentThread.Abort();
        }
        #region 金额转大写
        /// <summary>
        /// Indexed by digit value, so Uppers[7] is '7'; the amount is spoken with plain digit
        /// characters.
        /// </summary>
        private static readonly List<char> Uppers = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        /// <summary>
        /// Place units from the ones place upward: index 0 is 元, 1 to 3 are 十, 百 and 千, 4 is 万, and
        /// 8 is 亿.
        /// </summary>
        private static readonly List<char> Units = new List<char>() { '元', '十', '百', '千', '万', '十', '百', '千', '亿', '十', '百', '千', '万', '十', '百' };

        private string ToCapital(decimal money)
        {
            if (Math.Abs(money) < 0.0001m)
            {
                return "0元";
            }

            // 将整数部分转为人名币大写形式
            StringBuilder result = GetIntPart(money);
            // An amount below one gives an empty integer part, which becomes '0', so 0.5 yields
            // "0.5元".
            if (result.Length <= 0)
                result.Append('0');

            // The decimal digits are appended after the integer part, and 元 is added once at the
            // end because GetIntPart strips its own.
            GetDecimalPart(result, money);
            result.Append("元");

            return result.ToString();
        }

        // 将整数部分转为大写
        private StringBuilder GetIntPart(decimal money)
        {
            StringBuilder result = new StringBuilder();
            int index = 0;


            // Each pass takes the lowest digit and prepends it with its unit. For 12.5, digit 2
            // with 元 gives "2元" and money becomes 1.05; then digit 1 with 十 gives "1十2元", money
            // becomes 0.005, and the loop ends.
            while (money > 0.99999m)//金额的整数部分
            {
                // % 10 得到个位数
                int number = (int)(money % 10);

                // Units has 15 units, so an integer part of 15 or more digits runs past the list
                // and throws. Only the PayOk path calls this, and it logs the error.
                result.Insert(0, Units[index]);
                result.Insert(0, Uppers[number]);

                // 右移一位
                money /= 10;
                // Dividing by ten and subtracting a tenth of the digit removes the digit just
                // taken and keeps the fraction below 0.1, so the fraction never counts as a later
                // digit.
                money -= (decimal)number / 10;

                index++;
            }

            // For 100 the loop builds "1百0十0元"; removing the zero units gives "1百00元", merging
            // gives "1百0元", and dropping 0元 leaves "1百".
            result = result.Replace("0亿", "亿");
            result = result.Replace("0万", "万");
            result = result.Replace("0十", "0");
            result = result.Replace("0百", "0");
            result = result.Replace("0千", "0");
            // Replace does not rescan text it has just written, so one pass turns "000" or "0000"
            // into "00"; the second pass brings either one down to "0".
            result = result.Replace("00", "0");
            result = result.Replace("00", "0");
            // Merging can leave a new zero before 万 or 亿: for 1000000 the string reaches "1百0万0元",
            // and this step turns it into "1百万0元".
            result = result.Replace("0亿", "亿");
            result = result.Replace("0万", "万");
            // A trailing zero in the ones place is dropped, then the 元 marker itself is removed,
            // leaving only digits and units for ToCapital to finish.
            result = result.Replace("0元", "");
            result = result.Replace("元", "");
            return result;
        }

        // 将小数部分转为大写
        private void GetDecimalPart(StringBuilder str, decimal money)
        {
            // money.ToString() keeps the decimal's scale, so 12.50 gives "12.50", while a whole
            // amount such as 100 has no point and adds nothing.
            if (money.ToString().Contains('.'))
            {
                // The kept '.' also becomes a prompt, so PlayAsync looks for a file named "..wav"
                // for the point.
                char[] chrArr = money.ToString().Substring(money.ToString().IndexOf('.')).TrimEnd('0').ToArray();

                // Trailing zeros are trimmed first, so 12.00 leaves only "." and this check skips
                // it, while 12.50 appends '.' and '5'.
                if(chrArr.Length>1)
                {
                    foreach (var item in chrArr)
                    {
                        str.Append(item);

                    }
                }
            }

        }
        #endregion
    }
}
