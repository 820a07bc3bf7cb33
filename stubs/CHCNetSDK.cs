// Stand-in for the camera SDK's native library and the cameras it reaches, neither of which can be
// had here. NET_DVR_Init reads the cameras from devices.csv beside the program and keeps them in
// memory; only the members that the program calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ConfigCSharpDemo
{
    public class CHCNetSDK
    {
        public const int MAX_ETHERNET = 2;
        public const int MAX_SADP_NUM = 16;
        public const uint NET_DVR_GET_NETCFG_V30 = 1;
        public const uint NET_DVR_SET_NETCFG_V30 = 2;
        public const uint NET_DVR_GET_COMPRESSCFG_V30 = 3;
        public const uint NET_DVR_PASSWORD_ERROR = 1;
        public const uint NET_DVR_NOINIT = 3;
        public const uint NET_DVR_NETWORK_FAIL_CONNECT = 7;
        public const uint NET_DVR_PARAMETER_ERROR = 17;
        public const uint NET_DVR_USER_NOT_LOGIN = 47;

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_IPADDR
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string sIpV4;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_ETHERNET
        {
            public NET_DVR_IPADDR struDVRIP;
            public NET_DVR_IPADDR struDVRIPMask;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PPPOECFG
        {
            public uint dwPPPOE;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_NETCFG_V30
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ETHERNET)]
            public NET_DVR_ETHERNET[] struEtherNet;
            public NET_DVR_IPADDR struGatewayIpAddr;
            public byte byUseDhcp;
            public NET_DVR_PPPOECFG struPPPoE;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_COMPRESSION_INFO
        {
            public byte byVideoEncType;
            public uint dwVideoBitrate;
            public byte byResolution;
            public uint dwVideoFrameRate;
            public ushort wIntervalFrameI;
            public byte byBitrateType;
            public byte byPicQuality;
            public byte byVideoEncComplexity;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_COMPRESSIONCFG_V30
        {
            public NET_DVR_COMPRESSION_INFO struNormHighRecordPara;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_SADPINFO
        {
            public NET_DVR_IPADDR struIP;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string chSerialNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string chSoftwareVersion;
            public NET_DVR_IPADDR struDnsServer1IpAddr;
            public NET_DVR_IPADDR struGatewayIpAddr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_SADPINFO_LIST
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SADP_NUM)]
            public NET_DVR_SADPINFO[] struSadpInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICEINFO_V30
        {
        }

        private class Camera
        {
            public string Ip, User, Password, Serial, Version, Dns;
            public NET_DVR_NETCFG_V30 Net;
            public NET_DVR_COMPRESSIONCFG_V30 Stream;
        }

        private static List<Camera> cameras;
        private static Dictionary<int, Camera> logins = new Dictionary<int, Camera>();
        private static int nextUserID;
        private static uint lastError;

        private static bool Fail(uint error)
        {
            lastError = error;
            return false;
        }

        public static bool NET_DVR_Init()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.csv");
            if (!File.Exists(file))
            {
                return Fail(NET_DVR_NOINIT);
            }
            cameras = new List<Camera>();
            logins = new Dictionary<int, Camera>();
            string[] lines = File.ReadAllLines(file);
            // Line 0 names the columns.
            for (int n = 1; n < lines.Length; n++)
            {
                string[] f = lines[n].Split(',');
                Camera c = new Camera { Ip = f[0], User = f[1], Password = f[2], Serial = f[3], Version = f[4], Dns = f[7] };
                c.Net.struEtherNet = new NET_DVR_ETHERNET[MAX_ETHERNET];
                c.Net.struEtherNet[0].struDVRIP.sIpV4 = f[0];
                c.Net.struEtherNet[0].struDVRIPMask.sIpV4 = f[5];
                c.Net.struGatewayIpAddr.sIpV4 = f[6];
                c.Stream.struNormHighRecordPara = new NET_DVR_COMPRESSION_INFO
                {
                    byVideoEncType = byte.Parse(f[8]),
                    dwVideoBitrate = uint.Parse(f[9]),
                    byResolution = byte.Parse(f[10]),
                    dwVideoFrameRate = uint.Parse(f[11]),
                    wIntervalFrameI = ushort.Parse(f[12]),
                    byBitrateType = byte.Parse(f[13]),
                    byPicQuality = byte.Parse(f[14]),
                    byVideoEncComplexity = byte.Parse(f[15])
                };
                cameras.Add(c);
            }
            return true;
        }

        public static bool NET_DVR_Cleanup()
        {
            cameras = null;
            logins.Clear();
            return true;
        }

        public static uint NET_DVR_GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// Unlike the real SDK, this stub ignores the port and leaves lpDeviceInfo unfilled. It
        /// matches a camera only by the trimmed address loaded from devices.csv, and user IDs keep
        /// counting up from 0 across logins.
        /// </summary>
        public static int NET_DVR_Login_V30(string sDVRIP, int wDVRPort, string sUserName, string sPassword, ref NET_DVR_DEVICEINFO_V30 lpDeviceInfo)
        {
            if (cameras == null)
            {
                lastError = NET_DVR_NOINIT;
                return -1;
            }
            Camera c = cameras.Find(x => x.Ip == sDVRIP.Trim());
            if (c == null)
            {
                lastError = NET_DVR_NETWORK_FAIL_CONNECT;
                return -1;
            }
            if (c.User != sUserName || c.Password != sPassword)
            {
                lastError = NET_DVR_PASSWORD_ERROR;
                return -1;
            }
            logins.Add(nextUserID, c);
            return nextUserID++;
        }

        public static bool NET_DVR_Logout(int iUserID)
        {
            return logins.Remove(iUserID) || Fail(NET_DVR_USER_NOT_LOGIN);
        }

        /// <summary>
        /// This stub ignores lChannel, unlike the real SDK. It answers only the network and
        /// compression commands, copying the camera's in-memory struct into the caller's buffer.
        /// </summary>
        public static bool NET_DVR_GetDVRConfig(int lUserID, uint dwCommand, int lChannel, IntPtr lpOutBuffer, uint dwOutBufferSize, ref uint lpBytesReturned)
        {
            Camera c;
            object cfg;
            if (!logins.TryGetValue(lUserID, out c))
            {
                return Fail(NET_DVR_USER_NOT_LOGIN);
            }
            if (dwCommand == NET_DVR_GET_NETCFG_V30)
            {
                cfg = c.Net;
            }
            else if (dwCommand == NET_DVR_GET_COMPRESSCFG_V30)
            {
                cfg = c.Stream;
            }
            else
            {
                return Fail(NET_DVR_PARAMETER_ERROR);
            }
            if (dwOutBufferSize < Marshal.SizeOf(cfg))
            {
                return Fail(NET_DVR_PARAMETER_ERROR);
            }
            Marshal.StructureToPtr(cfg, lpOutBuffer, false);
            lpBytesReturned = (uint)Marshal.SizeOf(cfg);
            return true;
        }

        public static bool NET_DVR_SetDVRConfig(int lUserID, uint dwCommand, int lChannel, IntPtr lpInBuffer, uint dwInBufferSize)
        {
            Camera c;
            if (!logins.TryGetValue(lUserID, out c))
            {
                return Fail(NET_DVR_USER_NOT_LOGIN);
            }
            // Only the network command is accepted here. The real SDK handles many more set
            // commands, but in this stub they fail with the parameter error.
            if (dwCommand != NET_DVR_SET_NETCFG_V30 || dwInBufferSize < Marshal.SizeOf(c.Net))
            {
                return Fail(NET_DVR_PARAMETER_ERROR);
            }
            c.Net = (NET_DVR_NETCFG_V30)Marshal.PtrToStructure(lpInBuffer, typeof(NET_DVR_NETCFG_V30));
            return true;
        }

        // The camera comes back on the address that was set; every login to it is gone.
        public static bool NET_DVR_RebootDVR(int lUserID)
        {
            Camera c;
            if (!logins.TryGetValue(lUserID, out c))
            {
                return Fail(NET_DVR_USER_NOT_LOGIN);
            }
            // In this stub the reboot takes effect at once, with no delay before the camera
            // answers on its new address; a real device takes time to restart.
            c.Ip = c.Net.struEtherNet[0].struDVRIP.sIpV4;
            foreach (int userID in new List<int>(logins.Keys))
            {
                if (logins[userID] == c)
                {
                    logins.Remove(userID);
                }
            }
            return true;
        }

        public static bool NET_DVR_GetSadpInfoList(int lUserID, IntPtr lpSadpInfoList)
        {
            if (!logins.ContainsKey(lUserID))
            {
                return Fail(NET_DVR_USER_NOT_LOGIN);
            }
            NET_DVR_SADPINFO_LIST list = new NET_DVR_SADPINFO_LIST();
            list.struSadpInfo = new NET_DVR_SADPINFO[MAX_SADP_NUM];
            for (int n = 0; n < cameras.Count && n < MAX_SADP_NUM; n++)
            {
                list.struSadpInfo[n].struIP.sIpV4 = cameras[n].Ip;
                list.struSadpInfo[n].chSerialNo = cameras[n].Serial;
                list.struSadpInfo[n].chSoftwareVersion = cameras[n].Version;
                list.struSadpInfo[n].struDnsServer1IpAddr.sIpV4 = cameras[n].Dns;
                list.struSadpInfo[n].struGatewayIpAddr = cameras[n].Net.struGatewayIpAddr;
            }
            Marshal.StructureToPtr(list, lpSadpInfoList, false);
            return true;
        }
    }
}
