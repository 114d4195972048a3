/*
 * Runs the main and volume windows against a live SQL Server with database writing and auto-send
 * on, then reads the inventory table back through clsApp to check what was stored. The first test
 * measures barcode a twice and b once, and expects one row per barcode that holds the first
 * measurement of a (height 101, not 103). The second test asks clsApp for the registration state.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace RalleNia.Tests
{
    /// <summary>Needs the SQL Server stand-in on 127.0.0.1:1433 (run.sh starts it).</summary>
    public class DatabaseTests
    {
        [Fact]
        public void MeasurementsAreSavedOncePerBarcode()
        {
            FrmMain main = Ui.StartMain();
            FrmMain.sysconfig.dataBaseCfg.EnableDB = 1;
            FrmMain.sysconfig.pickupConfig.AutoSend = 1;
            // The empty scene means nothing is in view when the window opens; each pass of the
            // loop then places its own package.
            Ui.Scene("");
            FrmVolumeMeasure volume = Ui.OpenVolume(main, "Doki");
            string a = "A" + Guid.NewGuid().ToString("N"), b = "B" + Guid.NewGuid().ToString("N");
            // Each measurement gets its own height, so the shown height tells when it is done.
            foreach (var m in new[] { Tuple.Create(a, "101"), Tuple.Create(b, "102"), Tuple.Create(a, "103") })
            {
                Ui.Scene("300 200 " + m.Item2 + " 0");
                Ui.Barcode(main, m.Item1);
                Assert.True(Ui.Pump(() => Ui.Sizes(volume)[2] == m.Item2, 15000));
            }
            Ui.Close(main);

            DataSet ds = new DataSet();
            string err = "";
            Assert.True(clsApp.GetDataSet("select Billcode, Weight, Length, width, Height, Created_at, Created_by from inventory", clsApp.GeneratorConnectionString(), ref ds, ref err), err);
            // Filtering on the two fresh GUID barcodes ignores rows left by earlier runs, and
            // ordering by Billcode puts the "A" row before the "B" row.
            DataRow[] rows = ds.Tables[0].Rows.Cast<DataRow>().Where(r => r["Billcode"].ToString() == a || r["Billcode"].ToString() == b).OrderBy(r => r["Billcode"]).ToArray();
            // The first five columns joined with Created_by; for a that is a, empty weight, 300,
            // 200, 101, giving a + "||300|200|101|001".
            Assert.Equal(new[] { a + "||300|200|101|001", b + "||300|200|102|001" }, rows.Select(r => string.Join("|", r.ItemArray.Take(5)) + "|" + r["Created_by"]));
            Assert.All(rows, r => Assert.True((DateTime.Now - DateTime.Parse(r["Created_at"].ToString())).TotalMinutes < 5));
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void RegistrationCheckAnswersUnregistered()
        {
            Ui.Close(Ui.StartMain()); // reads the database settings from the config as the program does
            bool registered = true;
            string regCode = "", pcCode = "", err = "";
            // registered starts true, so the false asserted below shows the call wrote it.
            Assert.True(clsApp.CheckRegsiterStatus(ref registered, ref regCode, ref pcCode, ref err), err);
            Assert.False(registered);
            Assert.Equal("", regCode);
        }
    }
}
