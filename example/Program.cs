using System;
using DRADAVAN.FLDIGI;

// Prints a few real answers of a running fldigi; the optional first argument is its XML-RPC URL.
FLDIGI fldigi = new FLDIGI();
if (args.Length > 0)
    fldigi.XmlRpcServerName = args[0];

void Show(string theLabel, object theValue)
{
    if (fldigi.ErrorCode == FLDIGI_ErrorCategory.OK)
        Console.WriteLine("{0}: {1}", theLabel, theValue);
    else
        Console.WriteLine("{0}: {1} {2} - {3}", theLabel, fldigi.ErrorCode, fldigi.ErrorName, fldigi.ErrorMessage);
}

Show("Name", fldigi.Fldigi_Name());
Show("Version", fldigi.Fldigi_Version());
Show("Modem", fldigi.Modem_Get_Name());
Show("Frequency", fldigi.Main_Get_Frequency());
fldigi.Main_Set_Frequency(7070000.0);
Show("Frequency after Main_Set_Frequency(7070000)", fldigi.Main_Get_Frequency());
