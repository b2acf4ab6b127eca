namespace DRADAVAN.FLDIGI
{
    /// <summary>  
    /// Enumerates possible error categories.  
    /// </summary>  
    public enum FLDIGI_ErrorCategory
    {
        /// <summary>  
        /// No error occurred.  
        /// </summary>  
        OK,

        /// <summary>  
        /// Error occurred in XML RPC server.  
        /// </summary>  
        XML_RPC_ServerError,

        /// <summary>  
        /// Error occurred in network.  
        /// </summary>  
        NetworkError,

        /// <summary>  
        /// Error occurred because of certain data condition,  
        /// like parity errors or checksum errors.  
        /// </summary>  
        DataError,

        /// <summary>  
        /// Error occurred in XML.  
        /// </summary>  
        XML_Error,

        /// <summary>  
        /// Error occurred. This indicates a general error.  
        /// </summary>  
        Error
    }
}
