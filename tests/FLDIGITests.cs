/*
 * Tests the FLDIGI client against a running fldigi server, and against response and query files
 * set through its Simulated*Filename properties. xUnit builds a new instance of this class for
 * each test, so each test gets its own client, temporary directory and saved culture, and Dispose
 * undoes them. Ok checks ErrorCode after each call. Poll repeats reads until a set request has
 * taken effect. Write and WriteResponse create the files that the replay, query and error tests
 * point the client at.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using DRADAVAN.FLDIGI;
using Xunit;

// The tests share one fldigi, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRADAVAN.FLDIGI.Tests
{
    /// <summary>
    /// Runs against the real fldigi that with-fldigi.sh starts at the library's default URL.
    /// </summary>
    public class FLDIGITests : IDisposable
    {
        /// <summary>
        /// Nothing should answer on port 1 of loopback, so a test pointed here fails any real
        /// network call; a result can then only come from a file.
        /// </summary>
        const string c_ClosedServer = "http://127.0.0.1:1";

        /// <summary>
        /// Each test starts at the library's default server URL with no files set.
        /// </summary>
        readonly FLDIGI m_Fldigi = new FLDIGI();
        /// <summary>
        /// A fresh, uniquely named directory for each test instance, so file names like
        /// "missing.xml" never collide between tests.
        /// </summary>
        readonly string m_TempDir = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Captured at construction so Dispose can undo the sv-SE switches made in MainControls and
        /// ModemControls.
        /// </summary>
        readonly CultureInfo m_Culture = CultureInfo.CurrentCulture;

        public void Dispose()
        {
            // Without this, a later test on the same thread would format and parse numbers with
            // ',' decimals.
            CultureInfo.CurrentCulture = m_Culture;
            // Recursive, so written files and the exchange log go with the directory.
            Directory.Delete(m_TempDir, true);
        }

        T Ok<T>(T theValue)
        {
            // The call inside the argument runs before this check, so ErrorCode reflects that
            // call; the failure text carries code, name and message.
            Assert.True(m_Fldigi.ErrorCode == FLDIGI_ErrorCategory.OK, string.Format("{0} {1} {2}", m_Fldigi.ErrorCode, m_Fldigi.ErrorName, m_Fldigi.ErrorMessage));
            return theValue;
        }

        // fldigi applies some set requests on its own UI thread: read again until done, for at most 20 s.
        T Poll<T>(Func<T> theRead, Func<T, bool> theDone)
        {
            // Every read goes through Ok, so a failed read stops the test at once instead of being
            // retried.
            T value = Ok(theRead());
            // At most 200 reads 100 ms apart, about 20 s. The last value is returned even if never
            // done, so the caller's Assert shows what fldigi actually held.
            for (int i = 0; i < 200 && !theDone(value); i++)
            {
                Thread.Sleep(100);
                value = Ok(theRead());
            }
            return value;
        }

        string Write(string theName, string theText)
        {
            // Returns the full path, ready to assign to a Simulated*Filename or log property.
            string path = Path.Combine(m_TempDir, theName);
            File.WriteAllText(path, theText);
            return path;
        }

        /// <summary>
        /// Wraps one typed value in a single-param methodResponse; for example
        /// "&lt;string&gt;yes&lt;/string&gt;" gives a string response.
        /// </summary>
        string WriteResponse(string theName, string theValue)
        { return Write(theName, "<?xml version=\"1.0\"?><methodResponse><params><param><value>" + theValue + "</value></param></params></methodResponse>"); }

        void AssertError(FLDIGI_ErrorCategory theCode, string theName)
        { Assert.Equal((theCode, theName), (m_Fldigi.ErrorCode, m_Fldigi.ErrorName)); }

        [Fact]
        public void ProgramInfo()
        {
            string name = Ok(m_Fldigi.Fldigi_Name());
            Assert.Equal("fldigi", name);
            // The combined call must equal name, one space, then version.
            Assert.Equal(name + " " + Ok(m_Fldigi.Fldigi_Version()), Ok(m_Fldigi.Fldigi_Name_Version()));
            Assert.NotEmpty(Ok(m_Fldigi.Fldigi_Config_Dir()));
            Assert.StartsWith("<value><struct>", Ok(m_Fldigi.Fldigi_Version_Struct()));
            Assert.Contains("fldigi.name - s:n - Returns the program name.", Ok(m_Fldigi.Fldigi_List()));
        }

        [Fact]
        public void MainControls()
        {
            m_Fldigi.Main_Set_Frequency(7040000.0);
            // Set calls are not wrapped in Ok; the polled read is what proves the set worked.
            Assert.Equal(7040000.0, Poll(m_Fldigi.Main_Get_Frequency, f => f == 7040000.0));
            // The increment returns the new frequency: 7040000 + 500 = 7040500.
            Assert.Equal(7040500.0, Ok(m_Fldigi.Main_Inc_Frequency(500.0)));
            bool afc = Ok(m_Fldigi.Main_Get_AFC());
            // Toggle returns the new state, the opposite of what was read.
            Assert.Equal(!afc, Ok(m_Fldigi.Main_Toggle_AFC()));
            // Restores the original AFC state, since every test shares this one fldigi.
            Ok(m_Fldigi.Main_Set_AFC(afc));
            Assert.Equal(afc, Poll(m_Fldigi.Main_Get_AFC, a => a == afc));
            m_Fldigi.Main_Set_Squelch_Level(40.0);
            Assert.Equal(40.0, Poll(m_Fldigi.Main_Get_Squelch_Level, l => l == 40.0));
            Assert.True(Ok(m_Fldigi.Main_Get_Max_Macro_ID()) > 0);

            // Numbers go and come in XML-RPC's form under a culture with ',' decimals and a '−' minus sign.
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
            // A negative step under sv-SE: 7040500 - 500 = 7040000, checking both the value sent
            // and the one read back.
            Assert.Equal(7040000.0, Ok(m_Fldigi.Main_Inc_Frequency(-500.0)));
            // A fractional value, so the decimal separator actually matters.
            m_Fldigi.Main_Set_Squelch_Level(40.5);
            Assert.Equal(40.5, Poll(m_Fldigi.Main_Get_Squelch_Level, l => l == 40.5));
        }

        [Fact]
        public void ModemControls()
        {
            Ok(m_Fldigi.Modem_Set_By_Name("BPSK63"));
            Assert.Equal("BPSK63", Poll(m_Fldigi.Modem_Get_Name, n => n == "BPSK63"));
            // The ID returned must index the name list to the modem just set.
            Assert.Equal("BPSK63", Ok(m_Fldigi.Modem_Get_Names())[Ok(m_Fldigi.Modem_Get_ID())]);
            Ok(m_Fldigi.Modem_Set_Carrier(1200));
            Assert.Equal(1200, Poll(m_Fldigi.Modem_Get_Carrier, c => c == 1200));
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
            // 1200 - 100 = 1100 with sv-SE still in effect.
            Assert.Equal(1100, Ok(m_Fldigi.Modem_Inc_Carrier(-100)));
        }

        [Fact]
        public void RigControls()
        {
            string[] modes = { "USB", "LSB", "CW" };
            m_Fldigi.Rig_Set_Modes(modes);
            // Done once three modes are back; Assert.Equal then compares them in order.
            Assert.Equal(modes, Poll(m_Fldigi.Rig_Get_Modes, m => m != null && m.Length == 3));
            m_Fldigi.Rig_Set_Name("TEST RIG");
            Assert.Equal("TEST RIG", Poll(m_Fldigi.Rig_Get_Name, n => n == "TEST RIG"));
        }

        [Fact]
        public void LogFields()
        {
            // Entering a call clears the other QSO fields, so it goes first.
            m_Fldigi.Log_Set_Call("DL1ABC");
            Assert.Equal("DL1ABC", Poll(m_Fldigi.Log_Get_Call, c => c == "DL1ABC"));
            m_Fldigi.Log_Set_Name("Hans");
            m_Fldigi.Log_Set_QTH("Berlin");
            Assert.Equal("Hans", Poll(m_Fldigi.Log_Get_Name, n => n == "Hans"));
            Assert.Equal("Berlin", Poll(m_Fldigi.Log_Get_QTH, q => q == "Berlin"));
            m_Fldigi.Log_Clear();
            // Clearing the log leaves the call field empty.
            Assert.Equal(string.Empty, Poll(m_Fldigi.Log_Get_Call, c => c == string.Empty));
        }

        [Fact]
        public void TextIsSent()
        {
            Ok(m_Fldigi.TX_Get_Data());
            m_Fldigi.Text_Add_TX_Bytes("CQ ");
            m_Fldigi.Text_Add_TX("TEST ^r");
            m_Fldigi.Main_TX();
            // Waits for TX and then for RX. Poll does not fail when time runs out, so the two
            // Contains checks below decide the result.
            Poll(m_Fldigi.Main_Get_TRX_State, s => s == "TX");
            Poll(m_Fldigi.Main_Get_TRX_State, s => s == "RX");
            Assert.Contains("CQ TEST", Ok(m_Fldigi.TX_Get_Data()));
            Assert.Contains("CQ TEST", Ok(m_Fldigi.Text_Get_RX_All()));
        }

        [Fact]
        public void IO_Spot_Navtex_WEFAX()
        {
            Assert.Equal("ARQ", Ok(m_Fldigi.IO_In_Use()));
            bool auto = Ok(m_Fldigi.Spot_Get_Auto());
            // Same toggle-and-restore pattern as AFC.
            Assert.Equal(!auto, Ok(m_Fldigi.Spot_Toggle_Auto()));
            Ok(m_Fldigi.Spot_Set_Auto(auto));
            Assert.Equal(auto, Poll(m_Fldigi.Spot_Get_Auto, a => a == auto));
            Assert.NotEmpty(Ok(m_Fldigi.Navtex_Get_Message(0)));
            Assert.NotEmpty(Ok(m_Fldigi.WEFAX_Get_State_String()));
        }

        [Fact]
        public void GenericCalls()
        {
            // A generic call by method name, matching the "s:n" signature the list shows for
            // fldigi.name.
            Assert.Equal("fldigi", Ok(m_Fldigi.XmlRpc_s_n("fldigi.name")));

            XmlDocument query = new XmlDocument();
            // The query is built in order: declaration, method call, then each parameter with its
            // XML-RPC type.
            m_Fldigi.XmlRpcAppendDeclaration(query);
            m_Fldigi.XmlRpcAppendMethodCall(query, "main.inc_frequency");
            m_Fldigi.XmlRpcAppendParam(query, "0", "double");
            // An increment of 0 returns the current frequency unchanged, so it must match a plain
            // read.
            string frequency = m_Fldigi.XmlRpcGetResponseValue(Ok(m_Fldigi.XmlRpcQueryServer(query)));
            Assert.Equal(Ok(m_Fldigi.Main_Get_Frequency()), double.Parse(frequency));
        }

        [Fact]
        public void XmlRpc_n_A_SendsItsArray()
        {
            m_Fldigi.XmlRpc_n_A("rig.set_bandwidths", new[] { "3000", "1800" });
            // Checked through ErrorCode right after the call; the bandwidths read back then prove
            // the array arrived.
            Assert.Equal(FLDIGI_ErrorCategory.OK, m_Fldigi.ErrorCode);
            Assert.Equal(new[] { "3000", "1800" }, Poll(m_Fldigi.Rig_Get_Bandwidths, b => b != null && b.Length == 2));
        }

        [Fact]
        public void ReplayReadsTheFileAndSendsNothing()
        {
            m_Fldigi.XmlRpcServerName = c_ClosedServer;
            // With the server closed, getting "from file" proves the call was answered from the
            // file.
            m_Fldigi.SimulatedResponseFilename = WriteResponse("response.xml", "<string>from file</string>");
            Assert.Equal("from file", Ok(m_Fldigi.Fldigi_Name()));
        }

        [Fact]
        public void QueryFileIsPostedInsteadOfTheCall()
        {
            m_Fldigi.SimulatedQueryFilename = Write("query.xml", "<?xml version=\"1.0\"?><methodCall><methodName>fldigi.name</methodName><params></params></methodCall>");
            // Version was called but "fldigi" came back, showing the file's fldigi.name query was
            // posted in place of the call's own.
            Assert.Equal("fldigi", Ok(m_Fldigi.Fldigi_Version()));
        }

        [Fact]
        public void ExchangeIsLogged()
        {
            m_Fldigi.QueryResponseLogFilename = Path.Combine(m_TempDir, "exchange.log");
            Ok(m_Fldigi.Fldigi_Name());
            // (?s) lets '.' span line breaks, so the query, its methodCall, the response and its
            // value must appear in that order.
            Assert.Matches(@"(?s)<QUERY>.+</QUERY>\s*<methodCall><methodName>fldigi\.name</methodName>.*<RESPONSE>.+</RESPONSE>.*<value>fldigi</value>",
                File.ReadAllText(m_Fldigi.QueryResponseLogFilename));
        }

        [Fact]
        public void ServerFaultAndNoServer()
        {
            Assert.Equal(string.Empty, m_Fldigi.XmlRpc_s_n("no.such_method"));
            // The name is "XML-RPC-" followed by the fault code, here -1; the fault file below
            // with code 4 gives "XML-RPC-4".
            AssertError(FLDIGI_ErrorCategory.XML_RPC_ServerError, "XML-RPC--1");
            Assert.Equal("no.such_method: unknown method name", m_Fldigi.ErrorMessage);

            m_Fldigi.SimulatedResponseFilename = Write("fault.xml", "<methodResponse><fault><value><struct><member><name>faultCode</name><value><int>4</int></value></member>"
                + "<member><name>faultString</name><value>busy</value></member></struct></value></fault></methodResponse>");
            // On a fault the call returns an empty string and sets the error fields.
            Assert.Equal(string.Empty, m_Fldigi.Fldigi_Version_Struct());
            AssertError(FLDIGI_ErrorCategory.XML_RPC_ServerError, "XML-RPC-4");

            // Clearing the file brings back the network path, which the closed server then fails.
            m_Fldigi.SimulatedResponseFilename = string.Empty;
            m_Fldigi.XmlRpcServerName = c_ClosedServer;
            m_Fldigi.Fldigi_Name();
            Assert.Equal((FLDIGI_ErrorCategory.NetworkError, 666), (m_Fldigi.ErrorCode, m_Fldigi.ErrorNumber));
        }

        [Fact]
        public void SimulatedFileErrors()
        {
            // A string "yes" where a bool, an int and a double are expected; each getter reports
            // DataError under its own name.
            m_Fldigi.SimulatedResponseFilename = WriteResponse("text.xml", "<string>yes</string>");
            m_Fldigi.Main_Get_AFC();
            AssertError(FLDIGI_ErrorCategory.DataError, "DATA-B1");
            m_Fldigi.Modem_Get_Carrier();
            AssertError(FLDIGI_ErrorCategory.DataError, "DATA-I32a");
            m_Fldigi.Main_Get_Frequency();
            AssertError(FLDIGI_ErrorCategory.DataError, "DATA-D64a");

            // Truncated XML yields XML_Error instead of DataError.
            m_Fldigi.SimulatedResponseFilename = Write("malformed.xml", "<methodResponse><params>");
            m_Fldigi.Fldigi_Name();
            Assert.Equal((FLDIGI_ErrorCategory.XML_Error, 777), (m_Fldigi.ErrorCode, m_Fldigi.ErrorNumber));

            m_Fldigi.SimulatedResponseFilename = Path.Combine(m_TempDir, "missing.xml");
            m_Fldigi.Fldigi_Name();
            Assert.Equal((FLDIGI_ErrorCategory.DataError, 3), (m_Fldigi.ErrorCode, m_Fldigi.ErrorNumber));

            m_Fldigi.SimulatedResponseFilename = string.Empty;
            // The response file is cleared first, so the missing query file is what fails, with
            // number 2 rather than 3.
            m_Fldigi.SimulatedQueryFilename = Path.Combine(m_TempDir, "missing.xml");
            m_Fldigi.Fldigi_Name();
            Assert.Equal((FLDIGI_ErrorCategory.DataError, 2), (m_Fldigi.ErrorCode, m_Fldigi.ErrorNumber));
        }

        [Fact]
        public void Base64()
        {
            // Per this assertion, the NUL is dropped and a lone "\n" comes back as "\r\n" after
            // the round trip.
            Assert.Equal("A\r\nBC\r\n", FLDIGI.Base64_Decode(FLDIGI.Base64_Encode("A\r\nB\0C\n")));
            // Input that is not Base64 comes back unchanged.
            Assert.Equal("not base64!", FLDIGI.Base64_Decode("not base64!"));
        }

        [Fact]
        public void VersionIsTheWriteTimeOfTheDLL()
        {
            string directory = Directory.GetCurrentDirectory();
            // Version looks for FLDG.DLL in the current directory, so an empty temp directory
            // gives "N/A".
            Directory.SetCurrentDirectory(m_TempDir);
            try
            {
                Assert.Equal("N/A", FLDIGI.Version);
                DateTime written = new DateTime(2020, 1, 2, 3, 4, 5);
                File.WriteAllText("FLDG.DLL", string.Empty);
                File.SetLastWriteTime("FLDG.DLL", written);
                // The expected text is the write time formatted with "{0}" under the current
                // culture.
                Assert.Equal(string.Format("{0}", written), FLDIGI.Version);
            }
            finally
            {
                // The current directory belongs to the whole process, so it must be restored even
                // when an assertion fails.
                Directory.SetCurrentDirectory(directory);
            }
        }
    }
}
