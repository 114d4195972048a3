/*
 * Reads weight data from a scale on a serial port whose settings come from FrmMain.sysconfig, and
 * turns that data into readings. There are two paths. PortDataReceived collects text in
 * str_builder, splits it by scale brand and stores a chosen reading in average, which
 * ClrStringBuilder resets. readRealWeight splits newly read text on a configured identifier and
 * appends fixed-length fields to realWeightList and stableWeightList, and readStableWeight then
 * checks that list for a settled value. The parameterless constructor opens the port at once; the
 * (portName, baudRate) constructor leaves it closed until OpenPort is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace RalleNia
{
    public class clsSerPort
    {
        SerialPort m_SpCom;
        public int received_count = 0;//已取到的数量
        int total_num = 0;//所要求取数量

        /// <summary>
        /// Holds the last exception message from ComINIT or PortDataReceived; a successful ComINIT
        /// sets it to empty.
        /// </summary>
        string sErrorMessage;
        public string sResult = "";
        public int average = 0;
        /// <summary>
        /// Text collected by PortDataReceived across calls; it is emptied only by ClrStringBuilder
        /// or when parsing throws.
        /// </summary>
        private StringBuilder str_builder = new StringBuilder();

        public List<string> realWeightList = new List<string>();
        public List<string> stableWeightList = new List<string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public clsSerPort()
        {
            m_SpCom = new SerialPort();
            m_SpCom.PortName = FrmMain.sysconfig.serialPortCfg.SerPortName;
            m_SpCom.BaudRate = FrmMain.sysconfig.serialPortCfg.SerBaudRate;
            // A config value of 1 selects 8 data bits; any other value selects 7.
            m_SpCom.DataBits = FrmMain.sysconfig.serialPortCfg.SerDataBits == 1 ? 8 : 7;
            // The config integers are cast straight to the Parity and StopBits enums, so they must
            // match those enums' numeric values.
            m_SpCom.Parity = (Parity)FrmMain.sysconfig.serialPortCfg.SerParity;
            m_SpCom.StopBits = (StopBits)FrmMain.sysconfig.serialPortCfg.SerStop;
            try
            {
                m_SpCom.ReceivedBytesThreshold = FrmMain.sysconfig.weightParaCfg.WeightLen;
            }
            catch (NotImplementedException)
            {
                // Mono's SerialPort has no threshold; nothing here subscribes DataReceived.
            }
            try
            {
                // A failed open is shown in a message box and not rethrown, so the object still
                // exists with a closed port.
                m_SpCom.Open();
            }
            catch
            {
                MessageBox.Show("请确定串口连接是否正常！");
            }
        }

        public clsSerPort(string portName, int baudRate)
        {
            try
            {
                // This constructor only creates the port with no parity, 8 data bits and one stop
                // bit; it doesn't open it, so OpenPort must follow, and on an exception m_SpCom
                // stays null.
                m_SpCom = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 初始化串口
        /// </summary>
        /// <param name="strPortNum">端口号</param>
        /// <returns></returns>
        public bool ComINIT(string strPortNum)
        {
            try
            {
                // Setting PortName throws while the port is open; that is caught, returned as
                // false and the message kept in sErrorMessage.
                m_SpCom.PortName = "COM" + strPortNum;
                sErrorMessage = "";
                return true;
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public void OpenPort()
        {
            // An already open port is closed and reopened, so each call ends with a newly opened
            // port; a failed Open throws to the caller.
            if (m_SpCom.IsOpen)
            {
                m_SpCom.Close();
                m_SpCom.Open();
            }
            else
            {
                m_SpCom.Open();
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void ClosePort()
        {
            if (m_SpCom.IsOpen)
            {
                m_SpCom.Close();
                // The field is set to null, so this instance can't open, read or write again after
                // closing; a port that was not open is left as it is.
                m_SpCom = null;
            }
        }

        /// <summary>
        /// 清空串口
        /// </summary>
        /// <returns></returns>
        public void PortFlushData()
        {
            m_SpCom.DiscardInBuffer();
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="strOutput"></param>
        ///         /// <returns></returns>
        public void PortSendData(string strOutput)
        {
            m_SpCom.Write(strOutput);
        }

        /// <summary>
        /// 跳过串口内上次遗留的所有数据
        /// </summary>
        /// /// <returns></returns>
        public void PortSkipOldData()
        {
            try
            {
                // After the discard, BytesToRead counts only bytes that arrived in between, and
                // those are read and dropped as well.
                m_SpCom.DiscardInBuffer();
                int bytes = m_SpCom.BytesToRead;
                byte[] buffer = new byte[bytes];
                m_SpCom.Read(buffer, 0, bytes);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 可读取剩余数据个数
        /// </summary>
        /// <returns>可读取剩余数据个数</returns>
        public int PortAvailableData()
        {
            return m_SpCom.BytesToRead;
        }


        /// <summary>
        /// 清除data_builder缓存
        /// </summary>
        /// <returns></returns>
        public void ClrStringBuilder()
        {
            str_builder.Clear();
            average = 0;
        }
        public enum tag_Scale_Brand
        {
            Scale_YaoHua = 0,
            Scale_ShunZhan = 1
        };
        /// <summary>
        /// 缓存串口返回数据
        /// </summary>
        public void PortDataReceived(tag_Scale_Brand tScaleBrand)
        {
            int i = 0;
            try
            {

                // Takes every byte available now; bytes outside ASCII decode as '?'.
                int count = m_SpCom.BytesToRead;

                if (count > 0)
                {
                    byte[] buffer = new byte[count];
                    m_SpCom.Read(buffer, 0, count);
                    string sReceive = Encoding.ASCII.GetString(buffer, 0, count);
                    str_builder.Append(sReceive);
                    string[] splitVal;

                    if (tag_Scale_Brand.Scale_ShunZhan == tScaleBrand)
                    {
                        // The whole builder is split each time, so text from earlier calls is
                        // parsed again together with the new bytes.
                        splitVal = str_builder.ToString().Split(new char[2] { '=', '=' });//给定数据分割点'='
                    }
                    else
                    {
                        splitVal = str_builder.ToString().Split(new char[2] { '+', '+' });//给定数据分割点'+'
                    }
                    // Each field holds at most one reading.
                    total_num = splitVal.Length;
                    int[] all_data = new int[total_num];

                    i = 0;
                    foreach (string value in splitVal)
                    {
                        if (tag_Scale_Brand.Scale_ShunZhan == tScaleBrand)
                        {
                            // Each field is reversed before parsing. A non-numeric field makes
                            // int.Parse throw, which ends the pass and clears the builder.
                            sResult = new string(value.ToCharArray().Reverse().ToArray());
                            // Empty fields, such as the one before a leading separator, are
                            // skipped.
                            if (sResult.Length > 0)
                            {
                                int reading = int.Parse(sResult);
                                // Zero or negative readings are dropped, so i counts only positive
                                // values.
                                if (reading > 0 && i < total_num)
                                {
                                    all_data[i] = reading;
                                    ++i;
                                }
                            }
                        }
                        else
                        {
                            // For the other brand, only fields of at least six characters count,
                            // and only their first six are parsed: "+001234+001250+001260+00"
                            // yields 1234, 1250 and 1260, while the leading empty field and the
                            // trailing "00" are skipped.
                            if (value.Length >= 6)
                            {
                                int reading = int.Parse(value.Substring(0, 6));

                                if (reading > 0 && i < total_num)
                                {
                                    all_data[i] = reading;
                                    ++i;
                                }
                            }

                        }

                    }

                    // Fewer than three positive readings leave average unchanged and keep the
                    // builder for the next call.
                    if (i < 3)
                    {
                        return;
                    }
                    // average takes the second-to-last stored reading: in the 1234, 1250, 1260
                    // example, i is 3 and average becomes 1250.
                    average = all_data[i - 2];
                }
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message;
                str_builder.Clear(); // 丢弃无法解析的数据,下次重新累积
            }
        }

        /// <summary>
        /// Used by readRealWeight when IsReversal is "1".
        /// </summary>
        private string ReverseString(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Writes stableWeight and returns true only when the newest StableSampleCount entries have
        /// settled; otherwise stableWeight keeps its value.
        /// </summary>
        public bool readStableWeight(ref float stableWeight)
        {
            int sampleCount = FrmMain.sysconfig.weightParaCfg.StableSampleCount;
            // With too few samples it returns false and leaves the list untouched.
            if (stableWeightList.Count < sampleCount)
            {
                return false;
            }
            try
            {
                // The window is the newest sampleCount entries; maxValue holds their maximum and
                // minValue their minimum. E.g. 1.20, 1.22, 1.19 give a spread of 0.03. If
                // StablePrecision is at least 0.03, the result is 1.205 and the list is cleared.
                List<string> arrayF = stableWeightList.GetRange(stableWeightList.Count - sampleCount, sampleCount);
                float maxValue;
                float minValue;

                // float.Parse uses the current culture; an entry that doesn't parse jumps to the
                // catch, which shows a message and returns false with the list unchanged.
                maxValue = arrayF.Max(item => float.Parse(item));
                minValue = arrayF.Min(item => float.Parse(item));

                // When the spread is too large, false is returned and the list is kept, so later
                // samples extend the same window.
                if ((maxValue - minValue) <= FrmMain.sysconfig.weightParaCfg.StablePrecision)
                {
                    stableWeight = (maxValue + minValue) / 2.0f;
                    stableWeightList.Clear();
                    return true;
                }
            }
            catch
            {
                MessageBox.Show("秤的输出格式不正确！");
            }
            return false;
        }

        public bool readRealWeight(bool bRealWeight)
        {
            string sValue = "";
            // 匹配一个完整的重量信息
            if (m_SpCom.BytesToRead < FrmMain.sysconfig.weightParaCfg.WeightLen)
            {
                return false;
            }
            string tempResult = m_SpCom.ReadExisting();
            char[] charArray = FrmMain.sysconfig.weightParaCfg.IDentifier.ToCharArray();
            // Only the first character of IDentifier is used as the separator.
            string[] sArray = tempResult.Split(charArray[0]);
            for (int i = 0; i < sArray.Length; i++)
            {
                // A field counts only if its length is exactly WeightLen - 1. For example,
                // WeightLen 7 and "=012.50=012.48" give the fields "012.50" and "012.48", while
                // the leading empty field and any partial field are skipped.
                if (sArray[i].Length == FrmMain.sysconfig.weightParaCfg.WeightLen - 1)
                {
                    sValue = sArray[i];
                    if ("1" == FrmMain.sysconfig.weightParaCfg.IsReversal)
                    {
                        sValue = ReverseString(sValue);
                    }
                    if (bRealWeight)
                    {
                        realWeightList.Add(sValue);
                    }
                    // Every matched value goes to stableWeightList; realWeightList gets it only
                    // when bRealWeight is true.
                    stableWeightList.Add(sValue);
                }
            }
            // Returns true once data was read, even when no field matched.
            return true;
        }
    }
}
