/*
 * Drives a signal controller over a serial port set up from FrmMain.sysconfig. Fixed eight-byte
 * frames switch outputs Y1 to Y4 on or off, and six-byte replies from the device are passed to a
 * registered callback. The constructor opens the port and, only if it opened, subscribes
 * ReceiveSignalControlData and switches Y1 on; close switches Y1 off before closing.
 * SetHandleCommandCallBack can be called at any time, because the handler checks for a null
 * callback on each reply.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace RalleNia
{
    class clsSignalControl
    {

        private SerialPort m_SpCom;
        /// <summary>
        /// Receives the fourth byte of each accepted reply; while it is null, replies are read and
        /// dropped.
        /// </summary>
        private Action<byte> cbSignalControl = null;

        private enum SC_OUTPUT_PINNUM
        {
            Y1 = 0,
            Y2 = 1,
            Y3 = 2,
            Y4 = 3
        }

        /// <summary>
        /// There is one fixed frame per pin and state; SignalControlSetSwitch selects one and
        /// writes it as stored.
        /// </summary>
        private byte[] Y1On = { 0x01, 0x05, 0x00, 0x00, 0xFF, 0x00, 0x8C, 0x3A };
        private byte[] Y2On = { 0x01, 0x05, 0x00, 0x01, 0xFF, 0x00, 0xDD, 0xFA };
        private byte[] Y3On = { 0x01, 0x05, 0x00, 0x02, 0xFF, 0x00, 0x2D, 0xFA };
        private byte[] Y4On = { 0x01, 0x05, 0x00, 0x03, 0xFF, 0x00, 0x7C, 0x3A };

        private byte[] Y1Off = { 0x01, 0x05, 0x00, 0x00, 0x00, 0x00, 0xCD, 0xCA };
        private byte[] Y2Off = { 0x01, 0x05, 0x00, 0x01, 0x00, 0x00, 0x9C, 0x0A };
        private byte[] Y3Off = { 0x01, 0x05, 0x00, 0x02, 0x00, 0x00, 0x6C, 0x0A };
        private byte[] Y4Off = { 0x01, 0x05, 0x00, 0x03, 0x00, 0x00, 0x3D, 0xCA };

        public clsSignalControl()
        {
            m_SpCom = new SerialPort();
            m_SpCom.PortName = FrmMain.sysconfig.singalControlPortCfg.SingalControlPortName;
            m_SpCom.BaudRate = FrmMain.sysconfig.singalControlPortCfg.SingalControlBaudRate;
            // A value of 1 selects 8 data bits and any other value 7; stop bits keep the
            // SerialPort default.
            m_SpCom.DataBits = (FrmMain.sysconfig.singalControlPortCfg.SingalControlDataBits == 1) ? 8 : 7;
            m_SpCom.Parity = (Parity)FrmMain.sysconfig.singalControlPortCfg.SingalControlParity;
            m_SpCom.Encoding = Encoding.GetEncoding(28591); // Latin-1: one character per byte, 0x80-0xFF included
            try
            {
                m_SpCom.Open();
            }
            catch (Exception)
            {
                MessageBox.Show("请确定信号控制串口连接是否正常！");
            }
            // If the open failed, no handler is attached and Y1 is not set, so the instance
            // neither sends nor receives.
            if (m_SpCom.IsOpen)
            {
                m_SpCom.DataReceived += new SerialDataReceivedEventHandler(ReceiveSignalControlData);
                SignalControlSetSwitch((int)SC_OUTPUT_PINNUM.Y1, true);
            }
        }

        public void SetHandleCommandCallBack(Action<byte> callback)
        {
            this.cbSignalControl = callback;
        }

        public void close()
        {
            if (m_SpCom != null && m_SpCom.IsOpen)
            {
                SignalControlSetSwitch((int)SC_OUTPUT_PINNUM.Y1, false);
                m_SpCom.Close();
            }
        }
        /// <summary>
        /// 设置信号灯
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        public void SignalControlSetSwitch(int id, bool status)
        {
            // For an id outside 0 to 3 neither switch picks a frame, so these eight zero bytes are
            // what gets written.
            byte[] aCmdOP = new byte[8];
            if (status)
            {
                switch (id)
                {
                    case (int)SC_OUTPUT_PINNUM.Y1:
                        aCmdOP = Y1On;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y2:
                        aCmdOP = Y2On;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y3:
                        aCmdOP = Y3On;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y4:
                        aCmdOP = Y4On;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (id)
                {
                    case (int)SC_OUTPUT_PINNUM.Y1:
                        aCmdOP = Y1Off;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y2:
                        aCmdOP = Y2Off;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y3:
                        aCmdOP = Y3Off;
                        break;
                    case (int)SC_OUTPUT_PINNUM.Y4:
                        aCmdOP = Y4Off;
                        break;
                }
            }
            // Writes are skipped without notice when the port is missing or closed.
            if (m_SpCom != null && m_SpCom.IsOpen)
            {
                m_SpCom.Write(aCmdOP, 0, 8);
            }
        }

        private void ReceiveSignalControlData(object sender, SerialDataReceivedEventArgs e)
        {
            string sReceive = "";

            // DataReceived is raised on a worker thread, not the UI thread; waiting
            // SingalControlStableTime milliseconds lets the whole reply arrive before it is read.
            Thread.Sleep(FrmMain.sysconfig.singalControlPortCfg.SingalControlStableTime);
            sReceive = m_SpCom.ReadExisting();
            // With the Latin-1 encoding set in the constructor, this turns the text back into the
            // exact bytes received.
            byte[] aReceive = m_SpCom.Encoding.GetBytes(sReceive);
            // Anything other than exactly six bytes is dropped, and a second read discards bytes
            // that arrived in the meantime.
            if (aReceive.Length != 6)
            {
                m_SpCom.ReadExisting();
                return;
            }

            if ((aReceive[0] == 0x01) && (aReceive[1] == 0x02) && (aReceive[2] == 0x01))
            {
                if (this.cbSignalControl != null)
                {
                    // The callback runs on the serial event thread, so UI work inside it has to be
                    // marshalled to the UI thread.
                    this.cbSignalControl(aReceive[3]);
                }
            }
        }
    }
}
