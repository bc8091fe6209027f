// Stand-in for Steamworks.NET's SteamRemoteStorage: cloud files in persistentDataPath/SteamCloud, shared files (UGC) in memory.
using System;
using System.IO;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        /// <summary>The file's place on disk; names may hold '/' for subfolders but may not leave the cloud folder.</summary>
        static string PathOf(string pchFile)
        {
            if (string.IsNullOrEmpty(pchFile) || Path.IsPathRooted(pchFile) || Array.IndexOf(pchFile.Split('/', '\\'), "..") >= 0)
            {
                return null;
            }
            return Path.Combine(UnityEngine.Application.persistentDataPath, "SteamCloud", pchFile);
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            string path = PathOf(pchFile);
            if (path == null || pvData == null || cubData < 0 || cubData > pvData.Length)
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    stream.Write(pvData, 0, cubData);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Returns the number of bytes read into pvData.</summary>
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            if (!FileExists(pchFile) || pvData == null)
            {
                return 0;
            }
            byte[] content = File.ReadAllBytes(PathOf(pchFile));
            int n = Math.Max(0, Math.Min(content.Length, Math.Min(cubDataToRead, pvData.Length)));
            Array.Copy(content, pvData, n);
            return n;
        }

        public static bool FileExists(string pchFile)
        {
            string path = PathOf(pchFile);
            return path != null && File.Exists(path);
        }

        public static int GetFileSize(string pchFile)
        {
            return FileExists(pchFile) ? (int)new FileInfo(PathOf(pchFile)).Length : 0;
        }

        public static bool FileDelete(string pchFile)
        {
            if (!FileExists(pchFile))
            {
                return false;
            }
            File.Delete(PathOf(pchFile));
            return true;
        }

        /// <summary>Shares the file as it is now: the UGC handle keeps this content even if the file changes later.</summary>
        public static SteamAPICall_t FileShare(string pchFile)
        {
            return SteamStandIn.Call(() =>
            {
                if (!FileExists(pchFile))
                {
                    return new RemoteStorageFileShareResult_t { m_eResult = EResult.k_EResultFileNotFound, m_hFile = UGCHandle_t.Invalid };
                }
                UGCHandle_t handle = SteamStandIn.Share(pchFile, File.ReadAllBytes(PathOf(pchFile)), SteamStandIn.Me.m_SteamID);
                return new RemoteStorageFileShareResult_t { m_eResult = EResult.k_EResultOK, m_hFile = handle };
            });
        }

        public static SteamAPICall_t UGCDownload(UGCHandle_t hContent, uint unPriority)
        {
            // unPriority is ignored here, while Steam uses it to order downloads. This download's
            // result simply waits in the queue with the other results.
            return SteamStandIn.Call(() =>
            {
                SteamStandIn.SharedFile file;
                bool found = SteamStandIn.sharedFiles.TryGetValue(hContent.m_UGCHandle, out file);
                return new RemoteStorageDownloadUGCResult_t
                {
                    m_eResult = found ? EResult.k_EResultOK : EResult.k_EResultFileNotFound,
                    m_hFile = hContent,
                    m_nSizeInBytes = found ? file.Data.Length : 0,
                    m_pchFileName = found ? file.Name : "",
                };
            });
        }

        /// <summary>Copies up to cubDataToRead bytes of the shared content, from cOffset; returns how many were copied.</summary>
        public static int UGCRead(UGCHandle_t hContent, byte[] pvData, int cubDataToRead, uint cOffset, EUGCReadAction eAction)
        {
            SteamStandIn.SharedFile file;
            // Steam reads only content fetched by a finished UGCDownload, but this stub reads any
            // shared handle directly. eAction is ignored, so k_EUGCRead_Close frees nothing.
            if (pvData == null || !SteamStandIn.sharedFiles.TryGetValue(hContent.m_UGCHandle, out file) || cOffset >= file.Data.Length)
            {
                return 0;
            }
            int n = Math.Max(0, Math.Min(file.Data.Length - (int)cOffset, Math.Min(cubDataToRead, pvData.Length)));
            Array.Copy(file.Data, (int)cOffset, pvData, 0, n);
            return n;
        }
    }
}
