/*
 * Checks for, creates and uploads into a directory on an FTP server through FtpWebRequest. Each
 * method builds a fresh request, using the user and password from the FTPSettingsData it is given.
 * Errors are written through Library.WriteErrorLog with a numbered prefix and turned into a bool
 * result.
 */
using System;
using System.IO;
using System.Net;

namespace ServiceInstall
{
    public class FTPHelper
    {

        public bool FTPDirectoryExists(string ftpURL, FTPSettingsData ftpSettingsData)
        {

            // A directory listing succeeds only if the path exists. On a WebException, only status
            // 550 (file unavailable) is treated as missing, and every other FTP error status
            // reports the directory as existing.
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpURL);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                request.Credentials = new NetworkCredential(ftpSettingsData.FTPUser, ftpSettingsData.FTPPWD);

                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
                return true;
            }
            catch (WebException ex)
            {
                Library.WriteErrorLog("Error 102 : " + ex.Message);
                FtpWebResponse response = (FtpWebResponse)ex.Response;
                if (response.StatusCode ==
                    FtpStatusCode.ActionNotTakenFileUnavailable)
                    return false;
                return true;
            }
        }

        public bool FTPDirectoryCreation(string ftpURL, FTPSettingsData ftpSettingsData)
        {
            // The inner catch logs failures from sending MKD (Error 101), and the outer catch logs
            // failures while building the request (Error 102).
            try
            {
                FtpWebRequest _request = (FtpWebRequest)WebRequest.Create(ftpURL);
                _request.Method = WebRequestMethods.Ftp.MakeDirectory;
                _request.Credentials = new NetworkCredential(ftpSettingsData.FTPUser, ftpSettingsData.FTPPWD);
                try
                {
                    FtpWebResponse _response = (FtpWebResponse)_request.GetResponse();
                    _response.Close();
                }
                catch (Exception ex)
                {
                    Library.WriteErrorLog("Error 101 : " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("Error 102 : " + ex.Message);
            }
            // Every path returns false, so a successful creation shows only as the absence of an
            // error log entry.
            return false;
        }

        public bool FTPUploadProcess(string ftpURL, string fName, string zippathKey, FTPSettingsData ftpSettingsData)
        {
            try
            {
                // The file is stored as fName inside the ftpURL directory, so ftpURL is expected
                // without a trailing slash.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpURL + "/" + fName);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(ftpSettingsData.FTPUser, ftpSettingsData.FTPPWD);
                // The whole local file at zippathKey is read into memory first, so ContentLength
                // can be set before the request stream is opened.
                byte[] fileBytes = File.ReadAllBytes(zippathKey);
                request.ContentLength = fileBytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(fileBytes, 0, fileBytes.Length);
                requestStream.Close();
                // True means the bytes were written to the request stream; the server's response
                // is never read.
                return true;
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("Error 105 : " + ex.Message);
                return false;
            }
        }
    }
}
