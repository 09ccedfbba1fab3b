/*
 * Reads a set of settings from a current-user registry key and checks each one before the program
 * goes on, returning a flag that failing checks set to false. ValidateConfiguration opens that key
 * once and then runs a fixed sequence of independent try/catch checks. The checks cover
 * allowed-value lists, non-empty strings, URL shape, existence of files and of folders under a
 * base path, a marker line inside two files, distributor settings checked only in one mode, and
 * proxy settings read from a second key, including a live TCP connect. Each problem increments the
 * shared counter nStep and appends a numbered line to a shared StringBuilder, so one failure never
 * stops the later checks. When the counter ends above zero, the collected list is shown in a modal
 * frmMsg dialog, and the first registry key is closed in a finally block.
 */
using System;
using System.IO;
using System.Web;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.IO.Compression;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace nfec
{
    public partial class nfecsharp
    {
        /// <summary>
        /// NoInlining keeps this method in its own stack frame instead of letting the JIT fold it
        /// into a caller. Each registry read has its own catch, so a missing or malformed value
        /// becomes a numbered message instead of an exception. The dialog, if any, has already been
        /// closed by the time the flag is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateConfiguration()
        {
            // Starts true and is only ever assigned false below, so one failing check is enough to
            // make the result false.
            bool bRet = true;
            // Counts the problems recorded so far and also supplies the number printed in front of
            // each one, so entries are numbered 1, 2, 3 in the order the checks run.
            int nStep = 0;

            // If this key does not exist, CU is null; every CU.GetValue below then throws, and
            // each check records its read-error message instead of its invalid-value message.
            RegistryKey CU = Registry.CurrentUser.OpenSubKey(Cadeias.Obtem(74), true);

            // Accumulates the numbered problem lines in check order; it is only read when the
            // dialog is built at the end.
            StringBuilder sMsg = new StringBuilder();

            // The outer try exists only so the finally block can close CU whatever happens in the
            // checks.
            try
            {
                #region 取 HardwareSN

                try
                {
                    // GetValue returns null for an absent value, and calling ToString on null
                    // throws, so a missing value lands in the catch with text 436 rather than
                    // failing the comparison with text 260.
                    string sHardwareSN = CU.GetValue(Cadeias.Obtem(220)).ToString();
                    // Only two exact strings are accepted; C# string inequality is ordinal and
                    // case-sensitive, so a value differing only in case or spacing is rejected.
                    if (sHardwareSN != Cadeias.Obtem(240) && sHardwareSN != Cadeias.Obtem(246))
                    {
                        nStep++;
                        // Every entry is built the same way: the prefix from Cadeias.Obtem(252),
                        // the current nStep, then the check's own text. If this is the third
                        // problem found, the entry reads prefix + "3" + text.
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(260));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(436));
                    bRet = false;
                }
                #endregion

                #region 取 CAPath

                try
                {
                    // Missing value or missing key throws here and is reported through the catch
                    // with text 846.
                    string sCAPath = CU.GetValue(Cadeias.Obtem(632)).ToString();

                    // Accepted only when it equals one of the two listed strings, compared
                    // exactly.
                    if (sCAPath != Cadeias.Obtem(656) && sCAPath != Cadeias.Obtem(240))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(662));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(846));
                    bRet = false;
                }

                #endregion

                #region 取 LSFileUploadUrl

                try
                {
                    // An absent value throws and is reported with text 1290; an empty value is
                    // handled below.
                    string sLSFileUploadUrl = CU.GetValue(Cadeias.Obtem(1046)).ToString();
                    // An empty string gets its own message; any non-empty value goes on to the
                    // IsURL test.
                    if (sLSFileUploadUrl == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(1058));
                        bRet = false;
                    }
                    else if (!IsURL(sLSFileUploadUrl))
                    {
                        nStep++;
                        // The rejected URL is embedded in the message between texts 1166 and 1186.
                        // This branch counts the problem and shows it in the dialog, but it does
                        // not assign bRet.
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(1166) + sLSFileUploadUrl + Cadeias.Obtem(1186));
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(1290));
                    bRet = false;
                }

                #endregion

                #region 取 LSNFeService

                try
                {
                    // An absent value is reported through the catch with text 1790.
                    string sLSNFeService = CU.GetValue(Cadeias.Obtem(1478)).ToString();
                    // Accepted only when it equals exactly one of four listed strings; anything
                    // else, including an empty value, fails.
                    if (sLSNFeService != Cadeias.Obtem(240) && sLSNFeService != Cadeias.Obtem(246) &&
                        sLSNFeService != Cadeias.Obtem(1506) && sLSNFeService != Cadeias.Obtem(1512))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(1518));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(1790));
                    bRet = false;
                }
                #endregion

                #region 取 sRequesterUF
                try
                {
                    // An absent value is reported through the catch with text 2112.
                    string sRequesterUF = CU.GetValue(Cadeias.Obtem(1994)).ToString();
                    // File.Exists returns false rather than throwing for an empty or malformed
                    // path, so such values produce the missing-file message with the value
                    // embedded between texts 2016 and 2036.
                    if (!File.Exists(sRequesterUF))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2016) + sRequesterUF + Cadeias.Obtem(2036));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2112));
                    bRet = false;
                }

                #endregion

                #region 取 RunLog
                try
                {
                    // An absent value is reported through the catch with text 2628.
                    string sRunLog = CU.GetValue(Cadeias.Obtem(2310)).ToString();
                    // The non-short-circuit & evaluates all four comparisons, but the result is
                    // the same as &&: the value fails unless it equals one of the four strings.
                    if (sRunLog != Cadeias.Obtem(656) & sRunLog != Cadeias.Obtem(240) &
                         sRunLog != Cadeias.Obtem(246) & sRunLog != Cadeias.Obtem(2336))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2342));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2628));
                    bRet = false;
                }
                // A second file check, separate from the CAPath check above; its read errors use
                // text 3170.
                try
                {
                    // Trimmed before File.Exists, so leading or trailing spaces stored in the
                    // registry do not make an existing file look missing.
                    string sCAPath = CU.GetValue(Cadeias.Obtem(2830)).ToString().Trim();
                    if (!File.Exists(sCAPath))
                    {
                        nStep++;
                        // Reuses the missing-file prefix 2016 from the earlier file check,
                        // followed by this check's own suffix 2854.
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2016) + sCAPath + Cadeias.Obtem(2854));
                        bRet = false;
                    }
                    else
                    {
                        // A failure to open or read the file, such as denied access, is reported
                        // through this block's catch with text 3170, not as a missing file.
                        StreamReader sr = new StreamReader(sCAPath);
                        bool bMatch = false;
                        try
                        {
                            // Scans line by line and stops at the first line where IndexOf of the
                            // marker text 3000 returns a positive index; reaching end of stream
                            // without one leaves bMatch false.
                            while (!sr.EndOfStream)
                            {
                                if (sr.ReadLine().IndexOf(Cadeias.Obtem(3000)) > 0)
                                {
                                    bMatch = true;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            // Closing in finally releases the file handle even when ReadLine
                            // throws, before the exception reaches the outer catch.
                            sr.Close();
                        }

                        // The file exists but holds no matching line; this message text 3016 is
                        // shared with the next file check, so the two can only be told apart by
                        // their position in the list.
                        if (!bMatch)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(3016));
                            bRet = false;
                        }
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(3170));
                    bRet = false;
                }

                try
                {
                    // Same procedure as the previous check, for value 3370. This path is not
                    // trimmed, so surrounding spaces in the stored value become part of the path.
                    string sCAPathX = CU.GetValue(Cadeias.Obtem(3370)).ToString();
                    if (!File.Exists(sCAPathX))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(2016) + sCAPathX + Cadeias.Obtem(3408));
                        bRet = false;
                    }
                    else
                    {
                        // Opened and scanned for the same marker text 3000 as the previous file,
                        // and closed in the finally below.
                        StreamReader sr = new StreamReader(sCAPathX);
                        bool bMatch = false;
                        try
                        {
                            while (!sr.EndOfStream)
                            {
                                if (sr.ReadLine().IndexOf(Cadeias.Obtem(3000)) > 0)
                                {
                                    bMatch = true;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            sr.Close();
                        }

                        if (!bMatch)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(3016));
                            bRet = false;
                        }
                    }

                }
                catch
                {
                    nStep++;
                    // Read or open failures for this file use text 3568.
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(3568));
                    bRet = false;
                }

                #endregion

                #region 取 LSEnterprisePath
                try
                {
                    // Only emptiness is tested here; the value is not checked as a path.
                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(84)).ToString();
                    if (sLSEnterprisePath == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(3782));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4176));
                    bRet = false;
                }

                #endregion


                #region 取 LSEnterprisePath se xml_enviado
                try
                {
                    // Base path from value 4392, trimmed. It is joined to the subfolder suffix by
                    // plain string concatenation, not Path.Combine, so any separator must already
                    // be part of one of the two strings.
                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Directory.Exists returns false for a missing or malformed path instead of
                    // throwing, so such cases produce the message that embeds the base path.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(4422)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(4464));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    // All the subfolder checks that follow share read-error text 4518, so a
                    // missing base value adds one identical entry per check.
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion


                #region 取 LSEnterprisePath se NFeRetornoNFe
                try
                {

                    // Each subfolder check re-reads value 4392 rather than reusing an earlier
                    // read, so each one fails or passes on its own.
                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Same test as above for the subfolder suffix 4724, with its own message
                    // suffix 4754.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(4724)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(4754));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion


                #region 取 LSEnterprisePath se cancelamento
                try
                {

                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Same test with subfolder suffix 4826 and message suffix 4874.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(4826)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(4874));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSEnterprisePath se retorno da comunicacao
                try
                {

                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Same test with subfolder suffix 4964 and message suffix 5038.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(4964)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(5038));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion


                #region 取 LSEnterprisePath se retorno de consulta
                try
                {

                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Same test with subfolder suffix 5154 and message suffix 5228.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(5154)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(5228));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }


                #endregion

                #region 取 LSWSDLPath1

                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 5344 under the same base path; the message suffix is 5390.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5344)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5390));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSWSDLPath2

                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Tests suffix 5344 again but reports it with message suffix 5478, so a
                    // missing folder here produces two entries.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5344)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5478));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSWSDLPath3

                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 5558, message suffix 5604.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5558)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5604));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSWSDLPath4

                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 5692, message suffix 5716.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5692)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5716));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSWSDLPath5
                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 5782, message suffix 5832.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5782)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5832));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }


                #endregion

                #region 取 LSWSDLPath6
                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 5924, message suffix 5954.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(5924)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(5954));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSWSDLPath7
                try
                {

                    string sLSWSDLPath = CU.GetValue(Cadeias.Obtem(4392)).ToString().Trim();

                    // Subfolder suffix 6026, message suffix 6054.
                    if (!Directory.Exists(sLSWSDLPath + Cadeias.Obtem(6026)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSWSDLPath + Cadeias.Obtem(6054));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion

                #region 取 LSChromeHeadless
                try
                {
                    string sLSChromeHeadless = CU.GetValue(Cadeias.Obtem(6124)).ToString();
                    // Both comparisons are evaluated by &; the value passes only when it equals
                    // one of the two strings.
                    if (sLSChromeHeadless != Cadeias.Obtem(240) & sLSChromeHeadless != Cadeias.Obtem(246))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(6146));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(6370));
                    bRet = false;
                }
                #endregion

                #region 取 LSAutoDownloadWSDL
                try
                {
                    string sLSAutoDownloadWSDL = CU.GetValue(Cadeias.Obtem(6568)).ToString();
                    // Accepted values are the same pair allowed for the CAPath value, 656 and 240.
                    if (sLSAutoDownloadWSDL != Cadeias.Obtem(656) & sLSAutoDownloadWSDL != Cadeias.Obtem(240))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(6598));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(6834));
                    bRet = false;
                }
                #endregion

                #region 取 LSENVIO_WS_URL
                try
                {
                    string sLSENVIO_WS_URL = CU.GetValue(Cadeias.Obtem(7040)).ToString();
                    // Only emptiness is tested; the text is not checked as a URL, unlike the
                    // upload URL above.
                    if (sLSENVIO_WS_URL == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(7058));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(7232));
                    bRet = false;
                }
                #endregion

                #region 取 LSDPEC_WS_URL
                try
                {
                    string sLSDPEC_WS_URL = CU.GetValue(Cadeias.Obtem(7426)).ToString();
                    // Same emptiness-only test for the value read from 7426.
                    if (sLSDPEC_WS_URL == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(7444));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(7618));
                    bRet = false;
                }
                #endregion

                #region 取 LSDistribuidor
                // Defaults to true, so the distributor settings below are checked unless the value
                // read next equals exactly the string from Cadeias.Obtem(8000). If the read fails
                // or the value is empty, the flag stays true and all five dependent checks still
                // run.
                bool bTrataDistribuidor = true;
                try
                {
                    string sLSDistribuidor = CU.GetValue(Cadeias.Obtem(7812)).ToString();
                    // An empty value is reported here and the value is not compared further.
                    if (sLSDistribuidor == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(7822));
                        bRet = false;
                    }
                    else if (sLSDistribuidor != Cadeias.Obtem(7990) & sLSDistribuidor != Cadeias.Obtem(8000))
                    {
                        nStep++;
                        // Any non-empty value other than the two accepted strings (7990 and 8000)
                        // is reported here.
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(8010));
                        bRet = false;
                    }

                    // Tested separately from the branches above, so the value from 8000 both
                    // passes validation and turns off the dependent checks.
                    if (sLSDistribuidor == Cadeias.Obtem(8000))
                        bTrataDistribuidor = false;

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(8176));
                    bRet = false;
                }
                #endregion

                #region bTrataDistribuidor
                // Five distributor settings, each read in its own try so one missing value does
                // not hide the others. Each is required only to be non-empty.
                if (bTrataDistribuidor)
                {
                    try
                    {
                        string sLSDIST_Host = CU.GetValue(Cadeias.Obtem(8362)).ToString();
                        if (sLSDIST_Host == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(8394));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(8582));
                        bRet = false;
                    }

                    try
                    {
                        string sLSDIST_ExternalPath = CU.GetValue(Cadeias.Obtem(8790)).ToString();
                        if (sLSDIST_ExternalPath == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(8834));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(9034));
                        bRet = false;
                    }

                    try
                    {
                        string sLSDIST_SFTP_Host = CU.GetValue(Cadeias.Obtem(9254)).ToString();
                        if (sLSDIST_SFTP_Host == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(9292));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(9486));
                        bRet = false;
                    }

                    try
                    {
                        string sLSDIST_SFTP_ExternalPath = CU.GetValue(Cadeias.Obtem(9700)).ToString();
                        if (sLSDIST_SFTP_ExternalPath == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(9738));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(9932));
                        bRet = false;
                    }

                    try
                    {
                        // The port is checked only for being non-empty here; it is not parsed as a
                        // number.
                        string sLSDIST_SFTP_Port = CU.GetValue(Cadeias.Obtem(10146)).ToString();
                        if (sLSDIST_SFTP_Port == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(10182));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(10374));
                        bRet = false;
                    }

                    try
                    {
                        string sLSDIST_SFTP_User = CU.GetValue(Cadeias.Obtem(10586)).ToString();
                        if (sLSDIST_SFTP_User == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(10620));
                            bRet = false;
                        }
                    }
                    catch
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(10810));
                        bRet = false;
                    }
                }
                #endregion

                #region 取 proxy
                try
                {
                    // The proxy settings live under a different key, opened read-only and closed
                    // when this block ends. If that key is missing, CU_Client is null, the reads
                    // below throw, and the outer catch records a single proxy read error.
                    using RegistryKey CU_Client = Registry.CurrentUser.OpenSubKey(Cadeias.Obtem(11020), false);

                    // The three proxy values are all read before any check, so if any one is
                    // absent the rest of this block is skipped and only the single read error
                    // 11726 is recorded.
                    string sProxyPort = CU_Client.GetValue(Cadeias.Obtem(11042)).ToString().Trim();
                    string sProxyHost = CU_Client.GetValue(Cadeias.Obtem(11056)).ToString().Trim();
                    string sProxyTimeout = CU_Client.GetValue(Cadeias.Obtem(11084)).ToString().Trim();
                    // An empty host turns off every proxy check, so port and timeout are not
                    // examined at all when no proxy host is set.
                    if (sProxyHost != string.Empty)
                    {
                        // An empty port and an unparsable port share message 11094, so the dialog
                        // does not say which case occurred.
                        if (sProxyPort == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11094));
                            bRet = false;
                        }
                        else
                        {
                            try
                            {
                                // The parsed number is discarded; int.Parse is used only as a
                                // test, and it throws for non-digits and for values beyond the int
                                // range, such as "99999999999".
                                int.Parse(sProxyPort);
                            }
                            catch
                            {
                                nStep++;
                                sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11094));
                                bRet = false;
                            }
                        }

                        // An empty timeout gets the same message as an invalid one, with the empty
                        // value embedded between texts 11284 and 11306.
                        if (sProxyTimeout == string.Empty)
                        {
                            nStep++;
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11284) + sProxyTimeout + Cadeias.Obtem(11306));
                            bRet = false;
                        }
                        else
                        {
                            try
                            {
                                // The timeout must first parse as an int; a non-numeric value goes
                                // to the catch below.
                                int.Parse(sProxyTimeout);
                                // After parsing, the text must also equal one of two exact
                                // strings, so a number that parses but matches neither is rejected
                                // with the same message as a non-numeric value.
                                if (sProxyTimeout != Cadeias.Obtem(656) & sProxyTimeout != Cadeias.Obtem(240))
                                {
                                    nStep++;
                                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11284) + sProxyTimeout + Cadeias.Obtem(11306));
                                    bRet = false;
                                }
                            }
                            catch
                            {
                                nStep++;
                                sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11284) + sProxyTimeout + Cadeias.Obtem(11306));
                                bRet = false;
                            }
                        }

                        // Reachability is tested with a real TCP connection to the proxy host and
                        // port. This can block the UI thread until the connect attempt times out.
                        // The client is closed when this block ends.
                        try
                        {
                            using System.Net.Sockets.TcpClient mSocket = new TcpClient();
                            // Convert.ToInt32 throws on an empty or non-numeric port, and that
                            // lands in this catch too. A bad port therefore produces two entries:
                            // one for the port and one for the failed connection.
                            mSocket.Connect(sProxyHost, System.Convert.ToInt32(sProxyPort));
                        }
                        catch
                        {
                            nStep++;
                            // The proxy host name is embedded between texts 11490 and 11602.
                            sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11490) + sProxyHost + Cadeias.Obtem(11602));
                            bRet = false;
                        }

                    }

                }
                catch
                {
                    // Reached when the client key is missing or any of the three proxy values is
                    // absent.
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(11726));
                    bRet = false;
                }
                #endregion

                #region 取 LSTemposAguardaProcesso
                try
                {
                    string sLSTemposAguardaProcesso = CU.GetValue(Cadeias.Obtem(11964)).ToString();
                    // An empty or non-numeric value makes int.Parse throw, so such a value is
                    // reported through the catch with text 12432.
                    int _nLSTemposAguardaProcesso = int.Parse(sLSTemposAguardaProcesso);
                    if (sLSTemposAguardaProcesso == string.Empty)
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(12012));
                        bRet = false;
                    }
                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(12432));
                    bRet = false;
                }

                #endregion

                #region 取 LSEnterprisePath xml_enviado
                try
                {

                    // Unlike the earlier subfolder checks, this read is not trimmed, so any
                    // whitespace stored around the base path stays in the tested path.
                    string sLSEnterprisePath = CU.GetValue(Cadeias.Obtem(4392)).ToString();

                    // Subfolder suffix 12874 under the untrimmed base path, reported with message
                    // suffix 12912.
                    if (!Directory.Exists(sLSEnterprisePath + Cadeias.Obtem(12874)))
                    {
                        nStep++;
                        sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4434) + sLSEnterprisePath + Cadeias.Obtem(12912));
                        bRet = false;
                    }

                }
                catch
                {
                    nStep++;
                    sMsg.Append(Cadeias.Obtem(252) + nStep.ToString() + Cadeias.Obtem(4518));
                    bRet = false;
                }
                #endregion


                // The dialog appears only when at least one entry was counted, which includes the
                // URL-shape entry that leaves bRet unchanged.
                if (nStep > 0)
                {
                    frmMsg frm = new frmMsg();
                    frm.Text = Cadeias.Obtem(12992);
                    // The header places the total count between texts 13032 and 13054. With three
                    // problems it shows that header with "3", followed by entries numbered 1 to 3.
                    frm.txtMsg.Text = Cadeias.Obtem(13032) + nStep.ToString() + Cadeias.Obtem(13054);
                    frm.txtMsg.Text += sMsg.ToString();
                    // Clearing the selection stops the whole message text from appearing
                    // highlighted when the dialog opens.
                    frm.txtMsg.SelectionLength = 0;
                    // ShowDialog blocks until the user closes the dialog, so validation does not
                    // return while the list is still on screen.
                    frm.ShowDialog();
                    // A form shown with ShowDialog is hidden, not disposed, when closed, so it is
                    // disposed explicitly here.
                    frm.Dispose();
                }
            }
            finally
            {
                // CU is null when the key could not be opened, which is why it is checked before
                // Close.
                if (CU != null)
                    CU.Close();
            }

            // Returns false when any check that assigns bRet has failed; the caller gets the
            // result only after any dialog has been dismissed.
            return bRet;

        }

    }
}
