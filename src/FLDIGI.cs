/*
 * Builds XML-RPC methodCall documents for named remote methods, posts them over HTTP to a
 * configurable URL, and turns each methodResponse into a bool, int, double, string, string array
 * or raw XML result. The public methods named after remote method groups are one-line calls into a
 * set of typed templates (XmlRpc_x_y). Each template resets the error category, builds the query
 * with XmlRpcAppendDeclaration, XmlRpcAppendMethodCall and XmlRpcAppendParam, and sends it through
 * XmlRpcQueryServer; most then read the reply with XmlRpcGetResponseValue. Failures are not thrown
 * to the caller. They land in four shared error fields, and results fall back to false, 0, 0.0,
 * empty text or null, so callers must check ErrorCode after each call. XmlRpcQueryServer can also
 * take its query or reply from files and append every exchange to a log file. The error fields are
 * written during every call, so concurrent calls on one instance share them.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Net;	// Network access


namespace DRADAVAN.FLDIGI
{
    /// <summary>
    /// Keeps no connection between calls; each request opens a new HTTP request, and only the
    /// configuration and the last error persist on the instance.
    /// </summary>
    public class FLDIGI
    {
        /// <summary>
        /// Used as the POST target until XmlRpcServerName is set; HTTP_PostToServer sends to this
        /// URL as given, with no path appended.
        /// </summary>
        const string c_DefaultServerName = "http://localhost:7362";

        /// <summary>
        /// Numeric code of the last failure: 2, 3, 111, 666 or 777 in this class. No template
        /// resets it, and server faults don't set it, so after a later success or fault it still
        /// holds an older value; ErrorCode is the field to test.
        /// </summary>
        int m_ErrorNumber;
        /// <summary>
        /// The one error field that every XmlRpc_ template sets back to OK at its start.
        /// XmlRpcQueryServer and the templates test it to decide whether a reply is worth parsing.
        /// </summary>
        FLDIGI_ErrorCategory m_ErrorCategory;
        /// <summary>
        /// Short label of the last failure, e.g. "XML-RPC-4" for a server fault with code 4 or
        /// "DATA-B1" for a reply that isn't a boolean; the templates overwrite it but never clear
        /// it.
        /// </summary>
        string m_ErrorName;
        /// <summary>
        /// Free text for the last failure, such as an exception message or the server's
        /// faultString; like the name, it is only ever overwritten.
        /// </summary>
        string m_ErrorMessage;
        /// <summary>
        /// When non-empty and no simulated response is set, the text of this file is posted in
        /// place of the query the template built.
        /// </summary>
        string m_SimulatedQueryFilename;
	    /// <summary>
	    /// When non-empty, XmlRpcQueryServer loads the reply from this file and sends nothing over
	    /// the network.
	    /// </summary>
	    string m_SimulatedResponseFilename;
        /// <summary>
        /// When non-empty, each query and each reply is appended to this file, each preceded by a
        /// timestamped QUERY or RESPONSE marker line.
        /// </summary>
        string m_QueryResponseLogFilename;
        /// <summary>
        /// Passed to WebRequest.Create on every request.
        /// </summary>
        string m_XmlRpcServerName;

        public FLDIGI()
        {
            // Constructor
            InitializeObject();

            return;
        }

        /// <summary>
        /// Puts the instance in its start state: no error, simulation and logging off (empty file
        /// names), and the default URL.
        /// </summary>
        private void InitializeObject()
        {
            m_ErrorNumber = 0;
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;
            m_ErrorMessage = string.Empty;
            m_ErrorName = string.Empty;
            m_SimulatedQueryFilename = string.Empty;
            m_SimulatedResponseFilename = string.Empty;
            m_QueryResponseLogFilename = string.Empty;
            m_XmlRpcServerName = c_DefaultServerName;

            return;
        }
        
        /// <summary>
        /// The setter is empty, as it is for the other three error properties, so outside
        /// assignments are ignored and only the class itself changes the error state.
        /// </summary>
        public FLDIGI_ErrorCategory ErrorCode
        {
            get { return m_ErrorCategory; }
            set { }
        }

        public int ErrorNumber
        {
            get { return m_ErrorNumber; }
            set { }
        }

        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
            set { }
        }

        public string ErrorName
        {
            get { return m_ErrorName; }
            set { }
        }

        public string SimulatedQueryFilename
        {
            get { return m_SimulatedQueryFilename; }
            set { m_SimulatedQueryFilename = value; }
        }
	
	    public string SimulatedResponseFilename
	    {
		    get { return m_SimulatedResponseFilename; }
		    set { m_SimulatedResponseFilename = value; }
	    }

        public string QueryResponseLogFilename
        {
            get { return m_QueryResponseLogFilename; }
            set { m_QueryResponseLogFilename = value; }
        }

        /// <summary>
        /// Must be a full URL with a scheme, because WebRequest.Create chooses its handler from it;
        /// an unusable value shows up as a NetworkError on the next call rather than when it is
        /// set.
        /// </summary>
        public string XmlRpcServerName
        {
            get { return m_XmlRpcServerName; }
            set { m_XmlRpcServerName = value; }
        }

        /// <summary>
        /// Reports the last-write time of FLDG.DLL, formatted with the current culture, or "N/A"
        /// when the file isn't there; the empty setter ignores assignments.
        /// </summary>
        public static string Version
        {
            get
            {
                string Result;
                string FilePath;
                FileInfo DLLInfo;
                DateTime md;

                // A relative path, so it is looked up in the process's current directory and not
                // beside the running assembly.
                FilePath = "FLDG.DLL";
                if (File.Exists(FilePath))
                {
                    DLLInfo = new FileInfo(FilePath);
                    md = DLLInfo.LastWriteTime;
                    Result = string.Format("{0}", md);
                }
                else
                {
                    Result = "N/A";
                }
                
                return Result;
            }
            set { }
        }

        /// <summary>
        /// Goes through ASCII, so each character above 127 becomes '?' before encoding. Example:
        /// "Hi" gives bytes 72,105 and the result "SGk=". A null string throws from GetBytes.
        /// </summary>
        public static string Base64_Encode(string theAsciiString)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(theAsciiString);
            string result = Convert.ToBase64String(bytes);

            return result;
        }

        /// <summary>
        /// Decodes Base64 to ASCII text and normalises line ends along the way: NUL and CR bytes
        /// are dropped and every LF is written as CR LF. Text with LF-only or CR LF endings
        /// therefore both come out with CR LF. An empty input decodes to an empty string.
        /// </summary>
        public static string Base64_Decode(string theBase64String)
        {
            int i1;
            int i2;

            int i;
            int n;

            int CR_Count;       // Count of <CR> 
            int LF_Count;       // Count of <LF> 
            int Z_Count;        // Count of <ZeroChars>
            int NormalChar_Count;

            byte[] DecodedBytes;
            int DecodedBytes_Length;

            byte[] CorrectedBytes;

            string result;

            try
            {
                // 1. Decode from Base64 to byte[]
                DecodedBytes = Convert.FromBase64String(theBase64String);
                DecodedBytes_Length = DecodedBytes.GetLength(0);

                // 2. Count the <CR>, <LF>, <ZeroChars> for array allocation
                //    and to correctly set initial-index values
                CR_Count = 0;
                LF_Count = 0;
                Z_Count = 0;
                NormalChar_Count = 0;
                // The first pass only sizes the output: each ordinary byte needs one slot, each LF
                // needs two, and CR and NUL bytes need none.
                for (i = 0; i < DecodedBytes_Length; i++)
                {
                    if (DecodedBytes[i] == 0)
                    {
                        Z_Count++;
                    }
                    else if (DecodedBytes[i] == 10)
                    {
                        LF_Count++;
                    }
                    else if (DecodedBytes[i] == 13)
                    {
                        CR_Count++;
                    }
                    else
                    {
                        NormalChar_Count++;
                    }
                }

                // 3. Allocate destination array
                n = NormalChar_Count + 2*LF_Count;
                // Example: bytes 65,13,10,66 ("A", CR, LF, "B") count 2 ordinary bytes, 1 LF and 1
                // CR, so n = 2 + 2*1 = 4.
                CorrectedBytes = new byte[n];

                // 4. Move the bytes from one array to the other
                //    removing the bad characters and inserting any missing <CR>
                i1 = 0;         // index for source array
                i2 = 0;         // index for destination array
                // CR_Count and Z_Count are reused in the second pass as running counts of skipped
                // bytes, so they must start again from zero.
                CR_Count = 0;
                LF_Count = 0;
                Z_Count = 0;
                // The write position is i1 + i2 - CR_Count - Z_Count, that is the source index
                // plus the CRs inserted so far minus the CR and NUL bytes skipped so far. Tracing
                // 65,13,10,66: "A" goes to 0; the CR makes CR_Count 1; the LF writes 13 at 2+0-1 =
                // 1, moves i2 to 1 and writes 10 at 2+1-1 = 2; "B" goes to 3+1-1 = 3, which fills
                // all four slots.
                for (i1 = 0; i1 < DecodedBytes_Length; i1++)
                {
                    if (DecodedBytes[i1] == 10)
                    {
                        CorrectedBytes[i1 + i2 - CR_Count - Z_Count] = 13;
                        i2 = i2 + 1;
                        CorrectedBytes[i1 + i2 - CR_Count - Z_Count] = 10;
                    }
                    else if (DecodedBytes[i1] == 13)
                    {
                        CR_Count = CR_Count + 1;
                    }
                    else if (DecodedBytes[i1] == 0)
                    {
                        Z_Count = Z_Count + 1;
                    }
                    else
                    {
                        CorrectedBytes[i1 + i2 - CR_Count - Z_Count] = DecodedBytes[i1];
                    }
                }

                // ASCII decoding turns any byte above 127 into '?'.
                result = Encoding.ASCII.GetString(CorrectedBytes);
            }
            catch
            {
                // Invalid Base64 characters or length end here, and the input comes back
                // unchanged, so a caller can't tell a failed decode from decoded text.
                result = theBase64String;
            }

            return result;
        }
    
        /// <summary>
        /// Extracts the text of a reply. For a normal reply it returns all the text under params,
        /// so &lt;int&gt;42&lt;/int&gt; yields "42", while a struct or array yields its members'
        /// text run together with no separators. For a fault it records faultCode and faultString
        /// in the error fields and returns empty. A reply with neither part sets error 111.
        /// </summary>
        public string XmlRpcGetResponseValue(XmlDocument theXmlResponse)
        {
            XmlNode pNode;

            XmlNodeList Member_NodeList;

            XmlNode Name_Node;
            XmlNode Value_Node;

            string FaultCode_Text;
            string FaultString_Text;
            string Struct_Tag;
            string Response_Value;

            string result;

            FaultCode_Text = "";
            FaultString_Text = "";
            Struct_Tag = "";
            Response_Value = "";

            try
            {
                pNode = theXmlResponse.SelectSingleNode("/methodResponse/params");
                if ( pNode != null )
                {
                    // InnerText joins every text node under params, so two params holding 3 and 5
                    // come back as "35".
                    Response_Value = pNode.InnerText;
                }
                else
                {
                    // Only members directly under fault/value/struct are read. Their order doesn't
                    // matter, and a missing faultCode or faultString leaves that part empty.
                    Member_NodeList = theXmlResponse.SelectNodes("/methodResponse/fault/value/struct/member");
                    if (Member_NodeList.Count > 0)
                    {
                        foreach (XmlElement Member_Node in Member_NodeList)
                        {
                            Name_Node = Member_Node.SelectSingleNode("./name");
                            // A member without a <name> child makes Name_Node null and throws here,
                            // which ends up in the catch below.
                            Struct_Tag = Name_Node.InnerText;
                            if (Struct_Tag == "faultCode")
                            {
                                Value_Node = Member_Node.SelectSingleNode("./value");
                                FaultCode_Text = Value_Node.InnerText;
                            }
                            if (Struct_Tag == "faultString")
                            {
                                Value_Node = Member_Node.SelectSingleNode("./value");
                                FaultString_Text = Value_Node.InnerText;
                            }
                        }
                        // m_ErrorNumber isn't set on this path, so the server's code appears only
                        // in ErrorName, e.g. faultCode 4 gives "XML-RPC-4".
                        m_ErrorCategory = FLDIGI_ErrorCategory.XML_RPC_ServerError;
                        m_ErrorName = string.Format("XML-RPC-{0}", FaultCode_Text);
                        m_ErrorMessage = FaultString_Text;
                        Response_Value = string.Empty;
                    }
                    else
                    {
                        m_ErrorNumber = 111;
                        m_ErrorCategory = FLDIGI_ErrorCategory.XML_RPC_ServerError;
                        // Formats to "XML-RPC8000".
                        m_ErrorName = string.Format("XML-RPC{0}", 8000);
                        m_ErrorMessage = "No Value or Error Information Present";
                        Response_Value = string.Empty;
                    }
                }
            }
            catch ( Exception theException )
            {
                // The exception text is returned as if it were the value, and the error fields
                // stay as they were. A caller's category check therefore still reads OK, and the
                // typed templates then try to convert this message.
                Response_Value = theException.Message;
            }
            result = Response_Value;

            return result;
        }
    
        /// <summary>
        /// Sends thePost as the UTF-8 body of a single HTTP POST to theURL and returns the whole
        /// reply body as text. Any failure, including a malformed URL, a refused connection or an
        /// HTTP error status (which GetResponse raises as an exception), sets NetworkError with
        /// number 666 and returns empty.
        /// </summary>
        public string HTTP_PostToServer(string thePost, string theURL)
        {
            string result;
            try 
            {
                WebRequest request = WebRequest.Create (theURL);
                request.Method = "POST";
                WebResponse response;
                Stream responseStream;
                StreamReader sr;
                byte[] thePostBytes = Encoding.UTF8.GetBytes (thePost);
                request.ContentType = "application/x-www-form-urlencoded";
                // This is the UTF-8 byte count, which is larger than the character count once the
                // body holds non-ASCII text; the header has to match the bytes written next.
                request.ContentLength = thePostBytes.Length;
                responseStream = request.GetRequestStream ();
                responseStream.Write(thePostBytes, 0, thePostBytes.Length);
                responseStream.Close ();
                response = request.GetResponse ();
                responseStream = response.GetResponseStream ();
                // The reader decodes the reply as UTF-8 unless a byte order mark says otherwise.
                sr = new StreamReader (responseStream);
                result = sr.ReadToEnd ();
                sr.Close ();
                responseStream.Close ();
                response.Close();
            }
            catch ( Exception theException )
            {
                m_ErrorNumber = 666;
                m_ErrorCategory = FLDIGI_ErrorCategory.NetworkError;
                m_ErrorName = "No Server Response";
                m_ErrorMessage = theException.Message;
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Called only on text written to the log. It drops everything up to and including the
        /// first '&gt;', so "&lt;?xml version=\"1.0\"?&gt;&lt;methodCall&gt;…" becomes
        /// "&lt;methodCall&gt;…". Text with no '&gt;', empty text included, comes back whole,
        /// because IndexOf gives -1 and Substring(0) keeps everything. Text that begins with an
        /// element loses that element's opening tag instead.
        /// </summary>
        private static string StripXmlDeclaration(string theXmlString)
        {
            int i = theXmlString.IndexOf(">");
            string result = theXmlString.Substring(i+1);
            
            return result;
        }

////////////////////////////////////////////////////////////////////
	
// PUBLIC METHODS

        public XmlDocument XmlRpcQueryServer(XmlDocument theXmlQuery)
        {
            // Sends one query and returns the reply as an XmlDocument. The reply comes from the
            // simulated response file if one is set; otherwise the query (or the simulated query
            // file's text) is logged, posted and the reply logged. When any step has set an error
            // category, the document returned is a synthetic fault built from the error fields,
            // and XML or file exceptions end as XML_Error 777 with the document created here.
            XmlDocument result;
            string FaultText;
            string Post, RawResponse;
            result = new XmlDocument();
            // With no resolver, Load and LoadXml don't fetch external DTDs or entities named in
            // the reply.
            result.XmlResolver = null;
            try
            {
                // A simulated response takes precedence over everything else: no query is read
                // from a file, logged or posted.
                if (m_SimulatedResponseFilename == string.Empty)
                {
                    if (m_SimulatedQueryFilename != string.Empty)
                    {
                        if (File.Exists(m_SimulatedQueryFilename))
                        {
                            // The file text is posted exactly as read and is not parsed, so it
                            // need not be well-formed XML.
                            Post = File.ReadAllText(m_SimulatedQueryFilename);
                        }
                        else
                        {
                            // The placeholder is still logged and posted. Because the category is
                            // now DataError, whatever the server answers is replaced below by a
                            // synthetic fault.
                            Post = "<QUERY>Non-Existent File</QUERY>";
                            m_ErrorNumber = 2;
                            m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                            m_ErrorName = "Simulated Query File Doesn't Exist";
                            m_ErrorMessage = Path.GetFileName(m_SimulatedQueryFilename);
                        }
                    }
                    else
                    {
                        // For a document built by the templates this starts with the declaration
                        // and contains no line breaks.
                        Post = theXmlQuery.OuterXml;
                    }
                    
                    if (m_QueryResponseLogFilename != string.Empty)
                    {
                        // The query is logged before it is sent, so a query that then fails to
                        // send is still in the log. DateTime.Now gives local time, formatted with
                        // the current culture.
                        File.AppendAllText(m_QueryResponseLogFilename, string.Format("\r\n<QUERY>{0}</QUERY>\r\n", DateTime.Now));
                        File.AppendAllText(m_QueryResponseLogFilename, StripXmlDeclaration(Post));
                    }

                    // The query can be empty only when the simulated query file is empty or the
                    // document passed in has no content.
                    if (Post == string.Empty)
                    {
		                m_ErrorNumber = 3;
                        m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                        m_ErrorName = "Query String is Empty";
                        m_ErrorMessage = string.Empty;
                        RawResponse = string.Empty;
                    }
                    else
                    {
                        // HTTP_PostToServer reports its own failures through the error fields and
                        // returns empty.
                        RawResponse = HTTP_PostToServer(Post, m_XmlRpcServerName);
                    }

                    // The reply is logged even when it is empty, so a QUERY entry is followed by a
                    // RESPONSE entry even when nothing came back.
                    if (m_QueryResponseLogFilename != string.Empty)
                    {
                        File.AppendAllText(m_QueryResponseLogFilename, string.Format("\r\n<RESPONSE>{0}</RESPONSE>\r\n", DateTime.Now));
                        File.AppendAllText(m_QueryResponseLogFilename, StripXmlDeclaration(RawResponse));
                    }

                    // This relies on the category being OK on entry. The templates reset it, but a
                    // direct call after an earlier failure builds a fault reply even when the
                    // server answered.
                    if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
                    {
                        // LoadXml throws on an empty or malformed reply, and the catch turns that
                        // into XML_Error 777.
                        result.LoadXml(RawResponse);
                    }
                    else
                    {
                        // Example: a refused connection gives faultCode 666 and a fault string of
                        // the form "No Server Response: NetworkError - <exception message>", so
                        // the document still has the XML-RPC fault shape.
                        FaultText = string.Format("{0}: {1} - {2}", m_ErrorName, m_ErrorCategory, m_ErrorMessage);
                        XmlRpcAppendDeclaration(result);
                        XmlRpcAppendFaultResponse(result, m_ErrorNumber, FaultText);
                    }
                }
                else
                {
                    if (File.Exists(m_SimulatedResponseFilename))
                    {
                        // The file must hold well-formed XML; otherwise Load throws into the
                        // catch.
                        result.Load(m_SimulatedResponseFilename);
                    }
                    else
                    {
                        // The returned document stays empty here; the templates see DataError and
                        // don't read it.
                        m_ErrorNumber = 3;
                        m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                        m_ErrorName = "Simulated Response File Doesn't Exist";
                        m_ErrorMessage = Path.GetFileName(m_SimulatedResponseFilename);
                    }
                }
            }
            catch ( Exception theException )
            {
                // File, log and parse failures all end here; the method returns the document
                // created at its start rather than null.
                m_ErrorNumber = 777;
                m_ErrorCategory = FLDIGI_ErrorCategory.XML_Error;
                m_ErrorName = "XML";
                m_ErrorMessage = theException.Message;
            }

            return result;
        }

        /// <summary>
        /// Inserts an XML 1.0 utf-8 declaration ahead of whatever the document already holds,
        /// because PrependChild places it before the first child. An empty standalone value leaves
        /// that attribute out. Returns the declaration's text, which the templates ignore.
        /// </summary>
        public string XmlRpcAppendDeclaration(XmlDocument theXmlDocument)
        {
            string _version = "1.0";
            string _encoding = "utf-8";
            string _standalone = "";
            XmlDeclaration _declaration = theXmlDocument.CreateXmlDeclaration(_version, _encoding, _standalone);
            theXmlDocument.PrependChild(_declaration);
            string result = _declaration.OuterXml;

            return result;
        }

        /// <summary>
        /// Appends
        /// &lt;methodCall&gt;&lt;methodName&gt;theMethod&lt;/methodName&gt;&lt;params/&gt;&lt;/methodCall&gt;
        /// as the document element, so the document must not already have one. The empty params
        /// element is what XmlRpcAppendParam and XmlRpcAppendParamValue later fill. For
        /// "main.get_frequency" the returned text is
        /// "&lt;methodCall&gt;&lt;methodName&gt;main.get_frequency&lt;/methodName&gt;&lt;params
        /// /&gt;&lt;/methodCall&gt;".
        /// </summary>
        public string XmlRpcAppendMethodCall(XmlDocument theXmlDocument, string theMethod)
        {
            // Add <methodCall> - (methodName' - 'params')
            XmlNode E_Node_MethodCall = theXmlDocument.CreateElement("methodCall");
            theXmlDocument.AppendChild(E_Node_MethodCall);

            // Add <methodName>
            XmlNode E_Node_MethodName = theXmlDocument.CreateElement("methodName");
            E_Node_MethodCall.AppendChild(E_Node_MethodName);

            E_Node_MethodName.InnerText = theMethod;

            // Add <params>
            XmlNode E_Node_Params = theXmlDocument.CreateElement("params");
            E_Node_MethodCall.AppendChild(E_Node_Params);
            
            string result = E_Node_MethodCall.OuterXml;

            return result;
        }
        
        /// <summary>
        /// Wraps an already built value node, such as an &lt;array&gt;, in
        /// &lt;param&gt;&lt;value&gt;…&lt;/value&gt;&lt;/param&gt; and appends it to params.
        /// XmlRpcAppendMethodCall must run first, or the params lookup returns null and AppendChild
        /// throws. theValue has to be created by theXmlDocument itself, because AppendChild rejects
        /// nodes from another document. Returns the markup of the params element.
        /// </summary>
        public string XmlRpcAppendParamValue(XmlDocument theXmlDocument, XmlNode theValue)
        {
            XmlNode E_Node_Params;
            XmlNode E_Node_Param;
            XmlNode E_Node_Value;
            string result;

            // Select params tag
            E_Node_Params = theXmlDocument.SelectSingleNode("./methodCall/params");

            // Add <param> element
            E_Node_Param = theXmlDocument.CreateElement("param");
            E_Node_Params.AppendChild(E_Node_Param);

            // Add another <value> element 
            E_Node_Value = theXmlDocument.CreateElement("value");
            E_Node_Param.AppendChild(E_Node_Value);

            // Add Node of Correct Type (and embed native value into tree)
            E_Node_Value.AppendChild(theValue);

            // Convert fully formed <methodCall> (without newlines, etc. to string)
            result = E_Node_Params.OuterXml;

            return result;
        }
        
        /// <summary>
        /// Appends one scalar parameter as
        /// &lt;param&gt;&lt;value&gt;&lt;theType&gt;theValue&lt;/theType&gt;&lt;/value&gt;&lt;/param&gt;.
        /// Each call adds after the earlier ones, which is how parameter order is set. theType is
        /// used as the element name as given; the templates pass int, boolean, string, double or
        /// base64 with the value already encoded as text, e.g. ("1", "boolean") gives
        /// &lt;boolean&gt;1&lt;/boolean&gt;. Returns the markup of the params element.
        /// </summary>
        public string XmlRpcAppendParam(XmlDocument theXmlDocument, string theValue, string theType)
        {
            XmlNode E_Node_Params;
            XmlNode E_Node_Param;
            XmlNode E_Node_Value;
            XmlNode E_Node_ValueType;
            string result;

            // Select params tag
            E_Node_Params = theXmlDocument.SelectSingleNode("/methodCall/params");

            // Add <param> element
            E_Node_Param = theXmlDocument.CreateElement("param");
            E_Node_Params.AppendChild(E_Node_Param);

            // Add another <value> element 
            E_Node_Value = theXmlDocument.CreateElement("value");
            E_Node_Param.AppendChild(E_Node_Value);

            // Add element of appropriate type
            E_Node_ValueType = theXmlDocument.CreateElement(theType);
            E_Node_Value.AppendChild(E_Node_ValueType);
            // InnerText escapes characters such as < and & when the document is written, so the
            // server receives the text unchanged.
            E_Node_ValueType.InnerText = theValue;

            // Convert fully formed <methodCall> (without newlines, etc. to string)
            result = E_Node_Params.OuterXml;

            return result;
        }
        
        /// <summary>
        /// Builds a complete XML-RPC fault reply as the document element:
        /// methodResponse/fault/value/struct holding a faultCode member with an &lt;int&gt; and a
        /// faultString member with a &lt;string&gt;. These are the same paths
        /// XmlRpcGetResponseValue reads back. XmlRpcQueryServer uses it to give transport and file
        /// errors the shape of a server fault. The document must not yet have a document element.
        /// </summary>
        public string XmlRpcAppendFaultResponse(XmlDocument theXmlDocument, int theFaultCode, string theFaultMessage)
        {
            string FaultCode_Tag = "faultCode";     // XML-RPC 'faultCode' tag
            string FaultString_Tag = "faultString"; // XML-RPC 'faultString' tag
            long FaultCode_Value;                   // numeric value
            string FaultString_Value;               // text value
            string result;

            XmlNode E_Node_MethodResponse;          // XML-RPC 'methodResponse' tag
            XmlNode E_Node_Fault;                   // XML-RPC 'fault' tag
            XmlNode E_Node_Struct;                  // XML-RPC 'struct' tag
            XmlNode E_Node_Value;                   // XML-RPC 'value' tag
            XmlNode E_Node_MemberCaption;           // XML-RPC 'member' tag
            XmlNode E_Node_MemberName;              // XML-RPC 'name' tag
            XmlNode E_Node_MemberValue;             // XML-RPC 'value' tag (within 'member' element)

            XmlNode E_Node_String;                  // C# 'string'
            XmlNode E_Node_Int;                     // C# 'int'

            FaultCode_Value = theFaultCode;
            FaultString_Value = string.Format("{0}", theFaultMessage);

            // Add <methodResponse> - fault' - 'value' - 'struct'
            
            E_Node_MethodResponse = theXmlDocument.CreateElement("methodResponse");
            theXmlDocument.AppendChild(E_Node_MethodResponse);

            E_Node_Fault = theXmlDocument.CreateElement("fault");
            E_Node_MethodResponse.AppendChild(E_Node_Fault);

            E_Node_Value = theXmlDocument.CreateElement("value");
            E_Node_Fault.AppendChild(E_Node_Value);

            E_Node_Struct = theXmlDocument.CreateElement("struct");
            E_Node_Value.AppendChild(E_Node_Struct);

            // Add first <member> element - name' - 'value' - 'int'
            E_Node_MemberCaption = theXmlDocument.CreateElement("member");
            E_Node_Struct.AppendChild(E_Node_MemberCaption);

            // Include 'faultCode' <name> element 
            E_Node_MemberName = theXmlDocument.CreateElement("name");
            E_Node_MemberCaption.AppendChild(E_Node_MemberName);

            E_Node_MemberName.InnerText = FaultCode_Tag;   // "faultCode"

            // Include 'FaultCode' <value> element
            E_Node_MemberValue = theXmlDocument.CreateElement("value");
            E_Node_MemberCaption.AppendChild(E_Node_MemberValue);

            // Include 'FaultCode' value <int>
            E_Node_Int = theXmlDocument.CreateElement("int");
            E_Node_MemberValue.AppendChild(E_Node_Int);

            // Example: code 666 gives <int>666</int>.
            E_Node_Int.InnerText = string.Format("{0}", FaultCode_Value); // theFaultCode as string

            // Add second <member> element - name' - value' - string

            E_Node_MemberCaption = theXmlDocument.CreateElement("member");
            E_Node_Struct.AppendChild(E_Node_MemberCaption);

            // Include 'faultString' <name> element 
            E_Node_MemberName = theXmlDocument.CreateElement("name");
            E_Node_MemberCaption.AppendChild(E_Node_MemberName);

            E_Node_MemberName.InnerText = FaultString_Tag;

            // Include 'FaultString' <value> element
            E_Node_MemberValue = theXmlDocument.CreateElement("value");
            E_Node_MemberCaption.AppendChild(E_Node_MemberValue);

            // Include 'FaultString' value <string>
            E_Node_String = theXmlDocument.CreateElement("string");
            E_Node_MemberValue.AppendChild(E_Node_String);

            E_Node_String.InnerText = string.Format("{0}", FaultString_Value);  // theFaultMessage as string

            // Convert fully formed <methodResponse> (without newlines, etc. to string)
	
            result = E_Node_MethodResponse.OuterXml;

            return result;
        }

	    // Create Methods Based on Template

        // (1.) <BASE_Type>.<methodName> (n)
        //      e.g., text.clearRX

        public void XmlRpc_n_n(string theFunction)
	    {
            // Calls a remote method that takes no argument and whose result isn't used. The reply
            // is still passed through XmlRpcGetResponseValue so that a server fault lands in the
            // error fields.
            string RawResponse;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            // This reset is required. XmlRpcQueryServer parses the reply only while the category
            // is OK, so an error left over from an earlier call would turn this call's answer into
            // a synthetic fault.
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
        }

        // (2.) <BASE_Type>.<methodName> (n)
        //      e.g., modem.toggleAFC

        public bool XmlRpc_b_n(string theFunction)
        {
            // Returns true for "1" and false for "0", the XML-RPC boolean encodings.
            string RawResponse;
            bool result;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                // A failed request yields "0", which converts to false without touching the error
                // fields, so the earlier failure stays in ErrorCode.
                RawResponse = "0";
            }

            if (RawResponse == "1")
                result = true;
            else if (RawResponse == "0")
                result = false;
            else
            {
                // A server fault returns empty text and lands here, so its XML_RPC_ServerError
                // category is replaced by DataError and ErrorName becomes "DATA-B1".
                result = false;
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-B1";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Boolean", RawResponse);
            }

            return result;
        }

        // (3.) <BASE_Type>.<methodName> (n)
        //      e.g., text.getRXSize

        public Int32 XmlRpc_i_n(string theFunction)
        {
            string RawResponse;
            int result;
            
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                // A failed request yields "0", which converts cleanly, so the earlier error stays
                // in ErrorCode and the result is 0.
                RawResponse = "0";
            }
            
            try
            {
                // Convert.ToInt32 uses the current culture and accepts only whole numbers within
                // Int32 range, e.g. "250" gives 250. "3.5", "" (a fault) or "3000000000" throw and
                // end in the catch.
                result = Convert.ToInt32(RawResponse);
            }
            catch
            {
                result = 0;
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-I32a";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Int32", RawResponse);
            }

            return result;
        }

        // (4.) <BASE_Type>.<methodName> (n)
        //      e.g., main.getFrequency

        public double XmlRpc_d_n(string theFunction)
        {
            string RawResponse;
            double result;
            
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = "0.0";
            }

            try
            {
                // The invariant culture makes "7.035" parse as 7.035 even where the local decimal
                // separator is a comma.
                result = Convert.ToDouble(RawResponse, CultureInfo.InvariantCulture);
            }
            catch
            {
                result = 0.0;
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-D64a";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Double", RawResponse);
            }

            return result;
        }

        // (5.) <BASE_Type>.<methodName> (n)
        //      e.g., main.version
        
        public string XmlRpc_s_n(string theFunction)
        {
            // Returns the reply text unconverted. A fault or failure gives empty text, so
            // ErrorCode is the only way to tell an empty value from an error.
            string result;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
	
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                result = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        // (6.) <BASE_Type>.<methodName> (n)
        //      e.g., main.version_struct

        public string XmlRpc_S_n(string theFunction)
        {
            // Simply return the <struct> Node in Raw Format
            // -- suitable for any embedded struct
            // -- full expansion greatly increases complexity
            //    and includes defining an auxiliary class to
            //    represent the data.

            XmlNode Value_Node;
            // The returned text includes the outer <value> element, e.g.
            // "<value><struct>…</struct></value>", and as a single element it can be loaded into
            // another XmlDocument to walk the members.
            string result;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                Value_Node = XmlResponse.SelectSingleNode("/methodResponse/params/param/value");
                // If the reply is a fault, this path finds nothing and Value_Node is null, which
                // throws here instead of setting the error fields.
                result = Value_Node.OuterXml;
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        // (7.) <BASE_Type>.<methodName> (n)
        //      e.g., rig.set_modes
        
        public void XmlRpc_n_V(string theFunction, XmlDocument theXmlMethodCall, XmlNode theArgument)
        {
            // Unlike the other templates, this one fills the caller's document, which must be
            // empty and must have created theArgument. The reply isn't read, so a server fault
            // leaves the category at OK; only transport, file and XML errors are reported.
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlRpcAppendDeclaration(theXmlMethodCall);
            XmlRpcAppendMethodCall(theXmlMethodCall, theFunction);
            XmlRpcAppendParamValue(theXmlMethodCall, theArgument);

            XmlRpcQueryServer(theXmlMethodCall);
        }

        // (8.) <BASE_Type>.<methodName> (V)
        //      e.g., fldigi.list
        //      e.g., rig.get_modes
        //      e.g., rig.get_bandwidths

        public XmlDocument XmlRpc_V_n(string theFunction)
        {
            // Returns the whole reply document for the caller to walk. After a transport or file
            // failure it is the synthetic fault or an empty document, so callers test ErrorCode
            // before reading it.
            XmlDocument result;

            XmlDocument XmlQuery;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            result = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                // A fault response sets XML_RPC_ServerError.
                XmlRpcGetResponseValue(result);
            }

            return result;
        }

        // (9.) <BASE_Type>.<methodName> (n)
        //      e.g., modem.getNames

        public string[] XmlRpc_A_n(string theFunction)
        {
            // Collects the text of each element of a top-level array reply in document order, e.g.
            // two <value><string> entries x and y give {"x","y"}. An empty array and a failed
            // request both give null, not an empty array.
            string[] result;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            int I;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                // This template doesn't call XmlRpcGetResponseValue, so a fault reply matches no
                // array nodes and returns null with ErrorCode still OK.
                XmlNodeList dataNodes = XmlResponse.SelectNodes("/methodResponse/params/param/value/array/data/value");
                int n = dataNodes.Count;
                if (n>0)
                {
                    I = 0;
                    result = new string[n];
                    foreach (XmlNode dataNode in dataNodes)
                    {
                        result[I++] = dataNode.InnerText;
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }
        
        // (10.)<BASE_Type>.<methodName> (n, BOOL)
        //      e.g., modem.set_AFC
        
        public void XmlRpc_n_b(string theFunction, Boolean theArgument)
        {
            string RawResponse;
            string EncodedArgument;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            // XML-RPC writes booleans as 1 or 0, not as true or false.
            EncodedArgument = theArgument ? "1" : "0";

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "boolean");
            
            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
        }

        // (11.)<BASE_Type>.<methodName> (n, INT)
        //      e.g., Modem.bandWidth
        //      e.g., main.run_macro
        
        public void XmlRpc_n_i(string theFunction, Int32 theArgument)
        {
            string RawResponse;
            string EncodedArgument;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            // In the invariant culture Int32 formats as plain digits with an optional leading '-',
            // so the text is a valid XML-RPC int.
            EncodedArgument = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument);

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "int");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
        }
 
        // (12.)<BASE_Type>.<methodName> (n, string)
        //      e.g., text.addTX
        //      e.g., rig.set_mode
        //      e.g., log.set_call
        //      e.g., log.set_name
        //      e.g., log.set_RST_in
        //      e.g., log.set_RST_out
        //      e.g., log.set_QTH
        //      e.g., log.set_locator
        //      e.g., log.set_notes
        //      e.g., log.set_serialNumber
        //      e.g., log.set_exchange
        
        public void XmlRpc_n_s(string theFunction, string theArgument)
        {
            // Characters such as < and & in theArgument are escaped by the XML writer and reach
            // the server unchanged.
            string RawResponse;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;
            
            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, theArgument, "string");
            
            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
        }

        // (13.)<BASE_Type>.<methodName> (n, Array[])
        //      e.g., rig.set_bandwidths

        public void XmlRpc_n_A(string theFunction, string[] theArgument)
	    {
            string RawResponse;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            // The array nodes are created by XmlQuery because XmlRpcAppendParamValue appends them
            // into that document. Example: {"a","b"} becomes
            // <array><data><value><string>a</string></value><value><string>b</string></value></data></array>.
            // An empty array sends <data /> with no values, and a null array throws from the
            // foreach before anything is sent.
            XmlNode E_Node_Array = XmlQuery.CreateElement("array");
            XmlNode E_Node_Data = XmlQuery.CreateElement("data");
            E_Node_Array.AppendChild(E_Node_Data);
            foreach (string item in theArgument)
            {
                XmlNode E_Node_Value = XmlQuery.CreateElement("value");
                E_Node_Data.AppendChild(E_Node_Value);
                // AppendChild returns the node it appended, so the InnerText assignment lands on
                // the new <string> element.
                E_Node_Value.AppendChild(XmlQuery.CreateElement("string")).InnerText = item;
            }
            XmlRpcAppendParamValue(XmlQuery, E_Node_Array);
            
            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
	    }

        // (14.)<BASE_Type>.<methodName> (s, string)
        //      e.g., modem.set_by_name
        //      e.g., wefax.send_file
        
        public string XmlRpc_s_s(string theFunction, string theArgument)
        {
            // Sends one string parameter and returns the reply text, which is empty on a fault or
            // failure.
            string result;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;
            
            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, theArgument, "string");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                result = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        // (15.)<BASE_Type>.<methodName> (s, INT)
        //      e.g., text.getRX
        //      e.g., navtex.getMessage

        public string XmlRpc_s_i(string theFunction, Int32 theArgument)
        {
            string result;

            string EncodedArgument;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            // Same invariant formatting as XmlRpc_n_i, e.g. -5 becomes "-5".
            EncodedArgument = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument);

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "int");
            
            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                result = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        // (16.)<BASE_Type>.<methodName> (s, BOOL)
        //      e.g., wefax.setADIFLog

        public string XmlRpc_s_b(string theFunction, Boolean theArgument)
        {
            // Sends a boolean as 1 or 0 and returns the reply as text without converting it.
            string result;

            string EncodedArgument;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            EncodedArgument = theArgument ? "1" : "0";

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "boolean");
            
            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                result = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }
        
        // (17.) <BASE_Type>.<methodName> (i, INT)
        //       e.g., rig.set_Pwrmeter

        public Int32 XmlRpc_i_i(string theFunction, Int32 theArgument)
        {
            string RawResponse;
            string EncodedArgument;
            int result;
            
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            EncodedArgument = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument);

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "int");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = "0";
            }

            try
            {
                // Same conversion as XmlRpc_i_n; the name "DATA-I32b" tells failures of this
                // template apart from that one.
                result = Convert.ToInt32(RawResponse);
            }
            catch
            {
                result = 0;
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-I32b";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Int32", RawResponse);
            }

            return result;
        }

        // (18.) <BASE_Type>.<methodName> (b, BOOL)
        //       e.g., modem.set_AFC
        //       e.g., wefax.set_very_verbose

        public Boolean XmlRpc_b_b(string theFunction, Boolean theArgument)
        {
            string RawResponse;
            string EncodedArgument;

            bool result;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            EncodedArgument = theArgument ? "1" : "0";

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "boolean");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                // As in XmlRpc_b_n, a failed request gives "0" and so false, with the original
                // error kept.
                RawResponse = "0";
            }

            // Same "1"/"0" rule as XmlRpc_b_n, with "DATA-B2" marking failures from this template.
            if (RawResponse == "1")
                result = true;
            else if (RawResponse == "0")
                result = false;
            else
            {
                result = false;
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-B2";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Boolean", RawResponse);
            }

            return result;
        }

        // (19.)<BASE_Type>.<methodName> (d, DOUBLE)
        //      e.g., rig.set_frequency
        //      e.g., limit squelch level as with test file

        public Double XmlRpc_d_d(string theFunction, Double theArgument)
        {
            string RawResponse;
            string EncodedArgument;
            double result;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            // Invariant formatting always writes '.' as the decimal point, e.g. 14070000.5 becomes
            // "14070000.5" on any locale.
            EncodedArgument = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument);

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "double");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                // "0.0" parses, so after a failed request the earlier error stays in ErrorCode and
                // 0 is returned.
                RawResponse = "0.0";
            }

            try
            {
                result = Convert.ToDouble(RawResponse, CultureInfo.InvariantCulture);
            }
            catch
            {
                m_ErrorCategory = FLDIGI_ErrorCategory.DataError;
                m_ErrorName = "DATA-D64b";
                m_ErrorMessage = string.Format("Error Converting Return Value {0} to Double", RawResponse);
                result = 0.0;
            }
            return result;
        }

        // (20.)<BASE_Type>.<methodName> (n, Base64)
        //      e.g., text.addTXBytes
        //      e.g., navtex.sendMessage
        
        public void XmlRpc_n_6(string theFunction, string theArgument)
        {
            string RawResponse;
            string EncodedArgument;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;
            
            // The ASCII step inside Base64_Encode turns characters above 127 into '?', so only
            // 7-bit text arrives intact.
            EncodedArgument = Base64_Encode(theArgument);

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument, "base64");

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
        }

        // (21.)<BASE_Type>.<methodName> (6, INT, INT)
        //      e.g., text.getRX

        public string XmlRpc_6_ii(string theFunction, Int32 theArgument1, Int32 theArgument2)
        {
            // The two ints go out as two params in argument order. The reply's Base64 text is
            // decoded by Base64_Decode, so line ends come back as CR LF and NUL bytes are removed.
            string EncodedArgument1;
            string EncodedArgument2;

            string RawResponse;
            string result;

            XmlDocument XmlQuery;
            XmlDocument XmlResponse;

            EncodedArgument1 = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument1);
            EncodedArgument2 = string.Format(CultureInfo.InvariantCulture, "{0}", theArgument2);

            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);
            XmlRpcAppendParam(XmlQuery, EncodedArgument1, "int");
            XmlRpcAppendParam(XmlQuery, EncodedArgument2, "int"); 

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
            // A fault or failure gives empty text, which decodes to empty. Text that isn't Base64,
            // such as an exception message from XmlRpcGetResponseValue, passes through unchanged.
            result = Base64_Decode(RawResponse);

            return result;
        }

        // (22.)<BASE_Type>.<methodName>
        //      e.g., text.getRXAll
        //      e.g., text.getTX
        //      e.g., text.getTXAll
        
        public string XmlRpc_6_n(string theFunction)
        {
            // Same decoding as XmlRpc_6_ii, for methods that take no argument.
            string RawResponse;
            string result;
            XmlDocument XmlQuery;
            XmlDocument XmlResponse;
            
            m_ErrorCategory = FLDIGI_ErrorCategory.OK;

            XmlQuery = new XmlDocument();
            XmlRpcAppendDeclaration(XmlQuery);
            XmlRpcAppendMethodCall(XmlQuery, theFunction);

            XmlResponse = XmlRpcQueryServer(XmlQuery);
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                RawResponse = XmlRpcGetResponseValue(XmlResponse);
            }
            else
            {
                RawResponse = string.Empty;
            }
            result = Base64_Decode(RawResponse);

            return result;
        }


        // Fldigi Methods

        // fldigi.config_dir (n=s)

        public string Fldigi_Config_Dir()
        { return XmlRpc_s_n("fldigi.config_dir"); }

        // fldigi.list (n=A)

        public string[] Fldigi_List()
        {
            // Turns each struct in the method-list reply into one "name - signature - help" line,
            // keeping the reply's order.
            XmlDocument XmlResponse;
            XmlNodeList structNodes;
            XmlNodeList memberNodes;

            XmlNode nameNode;
            XmlNode valueNode;

            string result_Name;
            string result_Signature;
            string result_Help;
            string[] result;

            // These three are set once before the loop, not once per entry, so a struct that lacks
            // a member repeats the previous entry's value for it.
            result_Name = string.Empty;
            result_Signature = string.Empty;
            result_Help = string.Empty;
            
            // Going through XmlRpc_V_n means a server fault sets the category, and this method
            // then returns null.
            XmlResponse = XmlRpc_V_n("fldigi.list");
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                structNodes = XmlResponse.SelectNodes("/methodResponse/params/param/value/array/data/value");
                int n = structNodes.Count;
                if (n>0)
                {
                    int i = 0;
                    result = new string[n];
                    foreach (XmlNode structNode in structNodes)
                    {
                        memberNodes = structNode.SelectNodes("./struct/member");
                        foreach (XmlNode memberNode in memberNodes)
                        {
                            nameNode = memberNode.SelectSingleNode("./name");
                            valueNode = memberNode.SelectSingleNode("./value");
                            // A member with no <name> child makes nameNode null and throws out of
                            // this method, because there is no catch here.
                            switch (nameNode.InnerText)
                            {
                                case "help" : 
                                    result_Help = valueNode.InnerText;
                                    break;
                                case "name" :
                                    result_Name = valueNode.InnerText;
                                    break;
                                case "signature" :
                                    result_Signature = valueNode.InnerText;
                                    break;
                            }
                        }
                        result[i++] = string.Format("{0} - {1} - {2}", result_Name, result_Signature, result_Help);
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }
            
            return result;
        }

        // fldigi.name (n=s)

        public string Fldigi_Name()
	    { return XmlRpc_s_n("fldigi.name"); }

        // fldigi.name_version (n=s)

        public string Fldigi_Name_Version()
        { return XmlRpc_s_n("fldigi.name_version"); }

        // fldigi.terminate (l=n r=n)

        public void Fldigi_Terminate()
	    { XmlRpc_n_i("fldigi.terminate", 0); }			// Default: Terminate Immediately
		
        // fldigi.terminate (l=n r=n)

        public void Fldigi_Terminate(int theTerminationOption)
        { XmlRpc_n_i("fldigi.terminate", theTerminationOption); }

        // fldigi.version (n=s)

        public string Fldigi_Version()
        { return XmlRpc_s_n("fldigi.version"); }

        // fldigi.version_struct (n=S)

	    public string Fldigi_Version_Struct()
	    {
		    // Simply return the <struct> Node as raw XML -- suitable for any embedded struct

		    XmlNode Value_Node;
            // Gives the same output as XmlRpc_S_n. Because XmlRpc_V_n parses the reply first, a
            // fault sets XML_RPC_ServerError and yields empty text instead of reaching the null
            // lookup.
            XmlDocument XmlResponse;
		    string result;

            XmlResponse = XmlRpc_V_n("fldigi.version_struct");
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                Value_Node = XmlResponse.SelectSingleNode("/methodResponse/params/param/value");
                result = Value_Node.OuterXml;
            }
            else
            {
                result = string.Empty;
            }
		
            return result;
	    }

// IO Methods

        public void IO_Enable_ARQ()
        { XmlRpc_n_n("io.enable_arq"); }

        public void IO_Enable_KISS()
        { XmlRpc_n_n("io.enable_kiss"); }

        /// <summary>
        /// Returns the reply text unconverted, like every XmlRpc_s_n wrapper.
        /// </summary>
        public string IO_In_Use()
        { return XmlRpc_s_n("io.in_use"); }

// Log Methods

	    public void Log_Clear()
	    { XmlRpc_n_n("log.clear"); }

        /// <summary>
        /// The log getters all return the reply text unconverted, empty on a fault or failure.
        /// </summary>
        public string Log_Get_AZ()
        { return XmlRpc_s_n("log.get_az"); }

        public string Log_Get_Band()
        { return XmlRpc_s_n("log.get_band"); }

        public string Log_Get_Call()
        { return XmlRpc_s_n("log.get_call"); }

        public string Log_Get_Country()
        { return XmlRpc_s_n("log.get_country"); }

        public string Log_Get_Exchange()
        { return XmlRpc_s_n("log.get_exchange"); }

        public string Log_Get_Frequency()
        { return XmlRpc_s_n("log.get_frequency"); }

        public string Log_Get_Locator()
        { return XmlRpc_s_n("log.get_locator"); }

        public string Log_Get_Name()
        { return XmlRpc_s_n("log.get_name"); }

        public string Log_Get_Notes()
        { return XmlRpc_s_n("log.get_notes"); }

        public string Log_Get_Province()
        { return XmlRpc_s_n("log.get_province"); }

        public string Log_Get_QTH()
        { return XmlRpc_s_n("log.get_qth"); }

        public string Log_Get_RST_In()
        { return XmlRpc_s_n("log.get_rst_in"); }

        public string Log_Get_RST_Out()
        { return XmlRpc_s_n("log.get_rst_out"); }

        public string Log_Get_Serial_Number()
        { return XmlRpc_s_n("log.get_serial_number"); }

        public string Log_Get_Serial_Number_Sent()
        { return XmlRpc_s_n("log.get_serial_number_sent"); }

        public string Log_Get_State()
        { return XmlRpc_s_n("log.get_state"); }

        public string Log_Get_Time_Off()
        { return XmlRpc_s_n("log.get_time_off"); }

        public string Log_Get_Time_On()
        { return XmlRpc_s_n("log.get_time_on"); }

        /// <summary>
        /// The log setters send one string, and their reply matters only for fault reporting.
        /// </summary>
        public void Log_Set_Call(string theCall)
        { XmlRpc_n_s("log.set_call", theCall); }

        public void Log_Set_Exchange(string theExchange)
        { XmlRpc_n_s("log.set_exchange", theExchange); }

        public void Log_Set_Locator(string theLocator)
        { XmlRpc_n_s("log.set_locator", theLocator); }

        public void Log_Set_Name(string theName)
        { XmlRpc_n_s("log.set_name", theName); }

        public void Log_Set_QTH(string theQTH)
        { XmlRpc_n_s("log.set_qth", theQTH); }

        public void Log_Set_RST_In(string theRST)
        { XmlRpc_n_s("log.set_rst_in", theRST); }

        public void Log_Set_RST_Out(string theRST)
        { XmlRpc_n_s("log.set_rst_out", theRST); }

        public void Log_Set_Serial_Number(string theSerialNumber)
        { XmlRpc_n_s("log.set_serial_number", theSerialNumber); }

        public void Log_Set_Serial_Number_Sent(string theSerialNumber)
        { XmlRpc_n_s("log.set_serial_number_sent", theSerialNumber); }

// Main Methods

        public void Main_Abort()
        { XmlRpc_n_n("main.abort"); }

        /// <summary>
        /// The boolean getters read the reply with XmlRpc_b_n, so any failure also gives false.
        /// </summary>
        public Boolean Main_Get_AFC()
        { return XmlRpc_b_n("main.get_afc"); }

        public string Main_Get_Char_Rates()
        { return XmlRpc_s_n("main.get_char_rates"); }

        /// <summary>
        /// Sends the string and returns the reply text unconverted.
        /// </summary>
        public string Main_Get_Char_Timing(string theString)
        { return XmlRpc_s_s("main.get_char_timing", theString); }

        public double Main_Get_Frequency()
        { return XmlRpc_d_n("main.get_frequency"); }

        public Boolean Main_Get_Lock()
        { return XmlRpc_b_n("main.get_lock"); }

        public int Main_Get_Max_Macro_ID()
	    { return XmlRpc_i_n("main.get_max_macro_id"); }

        public Boolean Main_Get_Reverse()
        { return XmlRpc_b_n("main.get_reverse"); }

	    public Boolean Main_Get_RSID()
	    { return XmlRpc_b_n("main.get_rsid"); }

	    /// <summary>
	    /// Sends the same method name as Main_Get_RSID, so both return the same value.
	    /// </summary>
	    public Boolean Main_Get_RXID()
	    { return XmlRpc_b_n("main.get_rsid"); }

        public Boolean Main_Get_Squelch()
	    { return XmlRpc_b_n("main.get_squelch"); }

        public double Main_Get_Squelch_Level()
	    { return XmlRpc_d_n("main.get_squelch_level"); }

        public string Main_Get_Status1()
	    { return XmlRpc_s_n("main.get_status1"); }

        public string Main_Get_Status2()
	    { return XmlRpc_s_n("main.get_status2"); }

	    public string Main_Get_TRX_State()
	    { return XmlRpc_s_n("main.get_trx_state"); }

	    public string Main_Get_TRX_Status()
	    { return XmlRpc_s_n("main.get_trx_status"); }

        /// <summary>
        /// theChar goes out as an XML-RPC int, not as a character.
        /// </summary>
        public string Main_Get_TX_Timing(Int32 theChar)
	    { return XmlRpc_s_i("main.get_tx_timing", theChar); }

        public Boolean Main_Get_TXID()
        { return XmlRpc_b_n("main.get_txid"); }

	    public string Main_Get_WF_Sideband()
	    { return XmlRpc_s_n("main.get_wf_sideband"); }

        /// <summary>
        /// Sends the increment as a double and returns the reply as a double, 0 on failure.
        /// </summary>
        public double Main_Inc_Frequency(double theFrequency)
        { return XmlRpc_d_d("main.inc_frequency", theFrequency); }

        public double Main_Inc_Squelch_Level(double theSquelchLevelIncrement)
        { return XmlRpc_d_d("main.inc_squelch_level", theSquelchLevelIncrement); }

	    public void Main_Run_Macro(Int32 theMacroID)
	    { XmlRpc_n_i("main.run_macro", theMacroID); }

        public void Main_RX()
	    { XmlRpc_n_n("main.rx"); }

	    public void Main_RX_Only()
	    { XmlRpc_n_n("main.rx_only"); }

	    public void Main_RX_TX()
	    { XmlRpc_n_n("main.rx_tx"); }

        /// <summary>
        /// The setters that return Boolean pass on the reply as converted by XmlRpc_b_b, which is
        /// false on any failure.
        /// </summary>
        public Boolean Main_Set_AFC(Boolean theAFC_Status)
        { return XmlRpc_b_b("main.set_afc", theAFC_Status); }

        public double Main_Set_Frequency(double theFrequency)
	    { return XmlRpc_d_d("main.set_frequency", theFrequency);}

        public Boolean Main_Set_Lock(Boolean TheLockStatus)
	    { return XmlRpc_b_b("main.set_lock", TheLockStatus); }

	    public Boolean Main_Set_Reverse(Boolean theReverseStatus)
	    { return XmlRpc_b_b("main.set_reverse", theReverseStatus); }

	    public Boolean Main_Set_RSID(Boolean theRXID_Status)
	    { return XmlRpc_b_b("main.set_rsid", theRXID_Status); }

	    /// <summary>
	    /// Sends "main.set_rsid", the same method name as Main_Set_RSID.
	    /// </summary>
	    public Boolean Main_Set_RXID(Boolean theRXID_Status)
	    { return XmlRpc_b_b("main.set_rsid", theRXID_Status); }

	    public Boolean Main_Set_Squelch(Boolean theSquelchStatus)
	    { return XmlRpc_b_b("main.set_squelch", theSquelchStatus); }

	    /// <summary>
	    /// Returns the reply converted to a double, not the value that was sent.
	    /// </summary>
	    public double Main_Set_Squelch_Level(double theSquelchLevel)
	    { return XmlRpc_d_d("main.set_squelch_level", theSquelchLevel); }

        public Boolean Main_Set_TXID(Boolean theTXID_Status)
        { return XmlRpc_b_b("main.set_txid", theTXID_Status); }

	    public void Main_Set_WF_Sideband(string theWF_Sideband)
	    { XmlRpc_n_s("main.set_wf_sideband", theWF_Sideband); }

        public Boolean Main_Toggle_AFC()
        { return XmlRpc_b_n("main.toggle_afc"); }

        public Boolean Main_Toggle_Lock()
	    { return XmlRpc_b_n("main.toggle_lock"); }

	    public Boolean Main_Toggle_Reverse()
	    { return XmlRpc_b_n("main.toggle_reverse"); }

	    public Boolean Main_Toggle_RSID()
	    { return XmlRpc_b_n("main.toggle_rsid"); }

	    /// <summary>
	    /// Sends "main.toggle_rsid", the same method name as Main_Toggle_RSID.
	    /// </summary>
	    public Boolean Main_Toggle_RXID()
	    { return XmlRpc_b_n("main.toggle_rsid"); }

	    public Boolean Main_Toggle_TXID()
	    { return XmlRpc_b_n("main.toggle_txid"); }

	    public Boolean Main_Toggle_Squelch()
	    { return XmlRpc_b_n("main.toggle_squelch"); }

        public void Main_Tune()
	    { XmlRpc_n_n("main.tune"); }

        public void Main_TX()
	    { XmlRpc_n_n("main.tx"); }

// Modem Methods

        public Int32 Modem_Get_AFC_Search_Range()
	    { return XmlRpc_i_n("modem.get_afc_search_range"); }

        /// <summary>
        /// The int getters go through XmlRpc_i_n, so they return 0 both for a real zero and after a
        /// failure.
        /// </summary>
        public Int32 Modem_Get_Bandwidth()
        { return XmlRpc_i_n("modem.get_bandwidth"); }

        public Int32 Modem_Get_Carrier()
        { return XmlRpc_i_n("modem.get_carrier"); }

        public Int32 Modem_Get_ID()
	    { return XmlRpc_i_n("modem.get_id"); }

        public Int32 Modem_Get_Max_ID()
	    { return XmlRpc_i_n("modem.get_max_id"); }

        public string Modem_Get_Name()
        { return XmlRpc_s_n("modem.get_name"); }

	    /// <summary>
	    /// Does the same extraction as XmlRpc_A_n, but through XmlRpc_V_n, so a fault reply sets
	    /// ErrorCode instead of silently giving null.
	    /// </summary>
	    public string[] Modem_Get_Names()
	    {
            XmlDocument XmlResponse;

		    XmlResponse = XmlRpc_V_n("modem.get_names");
            string[] result;
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                XmlNodeList dataNodes = XmlResponse.SelectNodes("/methodResponse/params/param/value/array/data/value");
                int n = dataNodes.Count;
                if (n>0)
                {
                    int i = 0;
                    result = new string[n];
                    foreach (XmlNode dataNode in dataNodes)
                    {
                        result[i++] = dataNode.InnerText;
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
	    }

        public double Modem_Get_Quality()
        { return XmlRpc_d_n("modem.get_quality"); }

	    /// <summary>
	    /// Sends the increment and returns the server's int reply, 0 on failure.
	    /// </summary>
	    public Int32 Modem_Inc_AFC_Search_Range(Int32 theAFC_SearchRange)
	    { return XmlRpc_i_i("modem.inc_afc_search_range", theAFC_SearchRange); }

	    public Int32 Modem_Inc_Bandwidth(Int32 theBandwidthIncrement)
	    { return XmlRpc_i_i("modem.inc_bandwidth", theBandwidthIncrement); }

	    public Int32 Modem_Inc_Carrier(Int32 theCarrierFrequencyIncrement)
	    { return XmlRpc_i_i("modem.inc_carrier", theCarrierFrequencyIncrement); }

	    public Int32 Modem_Olivia_Get_Bandwidth()
	    { return XmlRpc_i_n("modem.olivia.get_bandwidth"); }

	    public Int32 Modem_Olivia_Get_Tones()
	    { return XmlRpc_i_n("modem.olivia.get_tones"); }

	    public void Modem_Olivia_Set_Bandwidth(Int32 theOliviaBandwidth)
	    { XmlRpc_n_i("modem.olivia.set_bandwidth", theOliviaBandwidth); }

	    public void Modem_Olivia_Set_Tones(Int32 theOliviaTones)
	    { XmlRpc_n_i("modem.olivia.set_tones", theOliviaTones); }

	    public void Modem_Search_Down()
	    { XmlRpc_n_n("modem.search_down"); }

	    public void Modem_Search_Up()
	    { XmlRpc_n_n("modem.search_up"); }

        public void Modem_Set_AFC_Search_Range(Int32 theModemSearchRange)
        { XmlRpc_n_i("modem.set_afc_search_range", theModemSearchRange); }

        public void Modem_Set_Bandwidth(Int32 theBandwidth)
	    { XmlRpc_n_i("modem.set_bandwidth", theBandwidth); }

	    /// <summary>
	    /// Returns the server's int reply to the set request.
	    /// </summary>
	    public Int32 Modem_Set_By_ID(Int32 theModemID)
	    { return XmlRpc_i_i("modem.set_by_id", theModemID); }

	    /// <summary>
	    /// Returns the reply text unconverted.
	    /// </summary>
	    public string Modem_Set_By_Name(string theModemName)
	    { return XmlRpc_s_s("modem.set_by_name", theModemName); }

        public Int32 Modem_Set_Carrier(Int32 theCarrierFrequency)
        { return XmlRpc_i_i("modem.set_carrier", theCarrierFrequency); }

// Navtex Methods

	    public string Navtex_Get_Message(Int32 theDelay)
	    { return XmlRpc_s_i("navtex.get_message", theDelay); }

	    /// <summary>
	    /// The message goes out as a plain string param, not Base64.
	    /// </summary>
	    public string Navtex_Send_Message(string theNavtexMessage)
	    { return XmlRpc_s_s("navtex.send_message", theNavtexMessage); }

// Rig Methods

        public string Rig_Get_Bandwidth()
        { return XmlRpc_s_n("rig.get_bandwidth"); }

        /// <summary>
        /// Same as Modem_Get_Names, for the bandwidth list.
        /// </summary>
        public string[] Rig_Get_Bandwidths()
        {
            XmlDocument XmlResponse;

            XmlResponse = XmlRpc_V_n("rig.get_bandwidths");
            string[] result;
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                XmlNodeList dataNodes = XmlResponse.SelectNodes("/methodResponse/params/param/value/array/data/value");
                int n = dataNodes.Count;
                if (n>0)
                {
                    int i = 0;
                    result = new string[n];
                    foreach (XmlNode dataNode in dataNodes)
                    {
                        result[i++] = dataNode.InnerText;
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }
            
            return result; 
        }

        public double Rig_Get_Frequency()
        { return XmlRpc_d_n("rig.get_frequency"); }
	
	    public string Rig_Get_Mode()
	    { return XmlRpc_s_n("rig.get_mode"); }

	    /// <summary>
	    /// Same as Modem_Get_Names, for the mode list.
	    /// </summary>
	    public string[] Rig_Get_Modes()
	    {
		    XmlDocument XmlResponse;

            XmlResponse = XmlRpc_V_n("rig.get_modes");
            string[] result;
            if (m_ErrorCategory == FLDIGI_ErrorCategory.OK)
            {
                XmlNodeList dataNodes = XmlResponse.SelectNodes("/methodResponse/params/param/value/array/data/value");
                int n = dataNodes.Count;
                if (n>0)
                {
                    int i = 0;
                    result = new string[n];
                    foreach (XmlNode dataNode in dataNodes)
                    {
                        result[i++] = dataNode.InnerText;
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }

	    public string Rig_Get_Name()
	    { return XmlRpc_s_n("rig.get_name"); }

	    public string Rig_Get_Notch()
	    { return XmlRpc_s_n("rig.get_notch"); }

	    public void Rig_Release_Control()
	    { XmlRpc_n_n("rig.release_control"); }
	    
        public void Rig_Set_Bandwidth(string theBandwith)
        { XmlRpc_n_s("rig.set_bandwidth", theBandwith); }

	    /// <summary>
	    /// Builds the array on the same new document that XmlRpc_n_V will fill, because a node can
	    /// only be appended inside the document that created it. The nodes stay detached until
	    /// XmlRpc_n_V adds the declaration and methodCall. The reply isn't checked for faults.
	    /// </summary>
	    public void Rig_Set_Bandwidths(string[] theBandwithList)
	    {
            XmlDocument XmlQuery;

            XmlQuery = new XmlDocument();

            XmlNode E_Node_Array = XmlQuery.CreateElement("array");
            XmlNode E_Node_Data = XmlQuery.CreateElement("data");

            E_Node_Array.AppendChild(E_Node_Data);

            XmlNode E_Node_Value;
            XmlNode E_Node_String;

            foreach (string bandwith in theBandwithList)
            {
                E_Node_Value = XmlQuery.CreateElement("value");
                E_Node_Data.AppendChild(E_Node_Value);

                E_Node_String = XmlQuery.CreateElement("string");
                E_Node_Value.AppendChild(E_Node_String);

                E_Node_String.InnerText = bandwith;
            }

            XmlRpc_n_V("rig.set_bandwidths", XmlQuery, E_Node_Array);
	    }

        public double Rig_Set_Frequency(double theFrequency)
        { return XmlRpc_d_d("rig.set_frequency", theFrequency); }

        public void Rig_Set_Mode(string theArgument)
        { XmlRpc_n_s("rig.set_mode", theArgument); }

        /// <summary>
        /// Same construction as Rig_Set_Bandwidths, for a list of mode names.
        /// </summary>
        public void Rig_Set_Modes(string[] theModeList)
        {
            XmlDocument XmlQuery;

            XmlQuery = new XmlDocument();

            XmlNode E_Node_Array = XmlQuery.CreateElement("array");
            XmlNode E_Node_Data = XmlQuery.CreateElement("data");

            E_Node_Array.AppendChild(E_Node_Data);

            XmlNode E_Node_Value;
            XmlNode E_Node_String;

            foreach (string mode in theModeList)
            {
                E_Node_Value = XmlQuery.CreateElement("value");
                E_Node_Data.AppendChild(E_Node_Value);

                E_Node_String = XmlQuery.CreateElement("string");
                E_Node_Value.AppendChild(E_Node_String);

                E_Node_String.InnerText = mode;
            }

            XmlRpc_n_V("rig.set_modes", XmlQuery, E_Node_Array);
        }

        public void Rig_Set_Name(string theRigName)
        { XmlRpc_n_s("rig.set_name", theRigName); }

	    /// <summary>
	    /// The value goes out as an XML-RPC int.
	    /// </summary>
	    public void Rig_Set_Notch(Int32 theNotch)
	    { XmlRpc_n_i("rig.set_notch", theNotch); }

	    public void Rig_Set_PWR_Meter(Int32 thePwrMeterValue)
	    { XmlRpc_n_i("rig.set_pwrmeter", thePwrMeterValue); }

	    public void Rig_Set_S_Meter(Int32 theSMeterValue)
	    { XmlRpc_n_i("rig.set_smeter", theSMeterValue); }

	    public void Rig_Take_Control()
	    { XmlRpc_n_n("rig.take_control"); }

// RX Methods

	    public string RX_Get_Data()
	    { return XmlRpc_6_n("rx.get_data"); }

	    /// <summary>
	    /// Like RX_Get_Data and TX_Get_Data, this reads a Base64 reply and returns it decoded, with
	    /// CR LF line ends.
	    /// </summary>
	    public string RXTX_Get_Data()
	    { return XmlRpc_6_n("rxtx.get_data"); }

	    public string TX_Get_Data()
	    { return XmlRpc_6_n("tx.get_data"); }

// Spot Methods

	    public Boolean Spot_Get_Auto()
	    { return XmlRpc_b_n("spot.get_auto"); }

	    /// <summary>
	    /// Returns 0 both for a zero count and after a failure.
	    /// </summary>
	    public Int32 Spot_PSKrep_Get_Count()
	    { return XmlRpc_i_n("spot.pskrep.get_count"); }

	    public Boolean Spot_Set_Auto(Boolean theAutoStatus)
	    { return XmlRpc_b_b("spot.set_auto", theAutoStatus); }

	    public Boolean Spot_Toggle_Auto()
	    { return XmlRpc_b_n("spot.toggle_auto"); }

// Text Methods

	    public void Text_Add_TX(string theText)
	    { XmlRpc_n_s("text.add_tx", theText); }

	    /// <summary>
	    /// Unlike Text_Add_TX, this sends the text Base64-encoded after the ASCII step, so
	    /// characters above 127 become '?'.
	    /// </summary>
	    public void Text_Add_TX_Bytes(string theText)
	    { XmlRpc_n_6("text.add_tx_bytes", theText); }

 	    public void Text_Clear_RX()
	    { XmlRpc_n_n("text.clear_rx"); }

	    public void Text_Clear_TX()
	    { XmlRpc_n_n("text.clear_tx"); }

	    /// <summary>
	    /// Sends the start index and length as two ints and returns the decoded reply.
	    /// </summary>
	    public string Text_Get_RX(Int32 theStartIndex, Int32 theLength)
	    { return XmlRpc_6_ii("text.get_rx", theStartIndex, theLength); }

	    /// <summary>
	    /// Makes two requests, one for the length and one for the text, and each resets ErrorCode.
	    /// A failed length request gives 0 and so asks for zero characters, and the second call's
	    /// reset hides the first failure.
	    /// </summary>
	    public string Text_Get_RX_All()
	    {	
            Int32 len;
            len = Text_Get_RX_Length();
            return Text_Get_RX(0, len);
        }

        public Int32 Text_Get_RX_Length()
        { return XmlRpc_i_n("text.get_rx_length"); }
	
// WEFAX Methods

	    public string WEFAX_End_Reception()
	    { return XmlRpc_s_n("wefax.end_reception"); }

	    /// <summary>
	    /// The WEFAX wrappers all return the reply text unconverted.
	    /// </summary>
	    public string WEFAX_Get_Received_File()
	    { return XmlRpc_s_n("wefax.get_received_file"); }

	    public string WEFAX_Get_State_String()
	    { return XmlRpc_s_n("wefax.state_string"); }

        public string WEFAX_Send_File(string theWEFAX_File)
	    {  return XmlRpc_s_s("wefax.send_file", theWEFAX_File);}

        /// <summary>
        /// Sends the flag as 1 or 0.
        /// </summary>
        public string WEFAX_Set_ADIF_Log(Boolean theADIF_LoggingStatus)
	    { return XmlRpc_s_b("wefax.set_adif_log", theADIF_LoggingStatus); }

        /// <summary>
        /// The maximum goes out as an XML-RPC int.
        /// </summary>
        public string WEFAX_Set_Max_Lines(Int32 theMaximumLines)
	    { return XmlRpc_s_i("wefax.set_max_lines", theMaximumLines); }

	    public string WEFAX_Set_TX_Abort_Flag()
	    { return XmlRpc_s_n("wefax.set_tx_abort_flag"); }

	    public string WEFAX_Skip_APT()
	    { return XmlRpc_s_n("wefax.skip_apt"); }

	    public string WEFAX_Skip_Phasing()
	    { return XmlRpc_s_n("wefax.skip_phasing"); }

	    public string WEFAX_Start_Manual_Reception()
	    { return XmlRpc_s_n("wefax.start_manual_reception"); }
    }
}
