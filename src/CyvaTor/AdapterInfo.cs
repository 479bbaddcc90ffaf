/*
 * Builds a list of the machine's network adapters from WMI, then picks one of them as the local
 * adapter and marks whether it looks physical. The constructor first reads two registry areas into
 * DataTables: per-driver class entries and per-connection names. It joins them into a cross table,
 * then runs the WMI query and fills one Adapter per row that has a non-blank MAC address. On
 * Windows 2000 the connection name comes from the registry network table instead of WMI.
 * GetLocalAdapter and IsPhysical run only after the list and the registry tables exist, because
 * both depend on them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Management;
using System.Collections;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace CyvaTor
{
    /// <summary>
    /// 本机网卡信息类
    /// 
    /// Class for machine's network properties.
    /// </summary>
    public class AdapterInfo
    {
        /// <summary>
        /// Filled only by the constructor, in WMI result order; the fallback in GetLocalAdapter
        /// takes index 0 of this order.
        /// </summary>
        private AdapterCollections adapterCollections;
        /// <summary>
        /// Set once at the end of the constructor; null when no adapter passed the WMI filter and
        /// the MAC check.
        /// </summary>
        private Adapter localAdapter;
        /// <summary>
        /// 注册表项
        /// 
        /// Registry entries
        /// </summary>
        private DataTable regClass;
        //注册表项
        //Registry entries
        private DataTable regNetwork;
        //注册表交叉项
        //Registry intersections
        private DataTable regCross;

        public AdapterInfo()
        {
            // Created before the try, so Items is never null even when the registry reads fail.
            adapterCollections = new AdapterCollections();
            // Any failure here is swallowed, such as a missing registry key, where OpenSubKey
            // returns null and the next call throws. Tables not yet assigned stay null, and
            // IsPhysical and the Windows 2000 lookup then take their null paths.
            try
            {
                //初始化注册表对象
                //Initializes the registry
                regClass = GetRegClass();
                regNetwork = GetRegNetwork();
                // Must run after both reads because it joins their rows; if GetRegNetwork throws,
                // regClass is set but regNetwork and regCross stay null.
                regCross = GetRegCross(regClass, regNetwork);
            }
            catch
            {

            }
            //判断操作系统
            //Determines the platform
            bool Win2k = IsWin2k();
            // Keeps only adapters with a MAC address, type IDs 0, 1 or 8, and a service other than
            // PSched. Unlike the registry reads, this query is outside any try, so a WMI failure
            // propagates out of the constructor.
            ManagementObjectSearcher mos = new ManagementObjectSearcher(String.Format(@"SELECT AdapterType,Index,MacAddress,Name,PNPDeviceID,NetConnectionID FROM Win32_NetworkAdapter where MacAddress <> null and (AdapterTypeID = 0 or AdapterTypeID = 1 or AdapterTypeID = 8) and ServiceName <> 'PSched'"));
            ManagementObjectCollection managements = mos.Get();
            Adapter net;
            DataRow[] findRow;
            foreach (ManagementObject obj in managements)
            {
                // The WMI filter only excludes null, so blank MAC strings are rejected here as
                // well.
                if (obj["MacAddress"] != null && obj["MacAddress"].ToString().Trim() != "")
                {
                    GetUpperTrim(obj["PNPDeviceID"]);

                    net = new Adapter();
                    net.AdapterType = obj["AdapterType"] != null ? obj["AdapterType"].ToString() : null;
                    // A missing index becomes 0.
                    net.Index = obj["Index"] != null ? Convert.ToInt32(obj["Index"]) : 0;
                    net.MacAddress = (obj["MacAddress"] != null) ? obj["MacAddress"].ToString().ToUpper() : null;
                    net.Name = GetTrim(obj["Name"]);
                    // Upper-cased so it compares equal to the upper-cased PnpInstanceID values in
                    // the registry tables and to the fixed ID in IsVirtualPNPDeviceID.
                    net.PNPDeviceID = GetUpperTrim(obj["PNPDeviceID"]);

                    //网络连接名
                    //Connection name
                    if (!Win2k)
                    {
                        net.NetConnectionID = GetTrim(obj["NetConnectionID"]);
                    }
                    else
                    {
                        //获取在W2K系统上 使用WMI得不到 网络连接名 
                        //原理是使用设备ID在注册表中查询
                        if (regNetwork != null)
                        {
                            // Quotes in the ID are doubled so the filter expression stays well
                            // formed; if several connections share the ID, the first row wins.
                            findRow = regNetwork.Select(String.Format("PnpInstanceID='{0}'", EscapeFilterValue(net.PNPDeviceID)));
                            if (findRow.Length > 0)
                            {
                                net.NetConnectionID = GetTrim(findRow[0]["Name"]);
                            }
                        }
                    }
                    adapterCollections.Add(net);
                }
            }
            managements.Dispose();
            mos.Dispose();
            // Runs last because it needs the finished collection and the cross table.
            localAdapter = GetLocalAdapter();

        }
        #region 获取本机物理网卡集合
        /// <summary>
        /// 获取本机网卡集合
        /// 
        /// Obtains the network card collection of the machine
        /// </summary>
        public AdapterCollections Items { get { return adapterCollections; } }
        #endregion

        #region 获取本机物理网卡信息
        /// <summary>
        /// 获取本机物理网卡信息
        /// 
        /// Obtains the machine's physical network card information
        /// </summary>
        public Adapter LocalAdapter { get { return localAdapter; } }
        /// <summary>
        /// 获取本机物理网卡信息
        /// 
        /// Obtains the machine's physical network card information
        /// </summary>
        /// <returns></returns>
        private Adapter GetLocalAdapter()
        {
            Adapter local = null;
            if (adapterCollections != null && adapterCollections.Count > 0)
            {
                // With several adapters the choice goes by connection name in three passes: the
                // first name containing '@', else the first named exactly one of three fixed
                // local-connection names, else the first adapter. Example: for Wi-Fi, 本地连接 and
                // Ethernet@2 in that order, the first pass already picks Ethernet@2.
                if (adapterCollections.Count > 1)
                {
                    //名称带@
                    //Name contains @
                    bool localFound = false;
                    for (int i = 0; i < adapterCollections.Count; i++)
                    {
                        Adapter net = adapterCollections[i];
                        if (net.NetConnectionID != null && net.NetConnectionID.Contains("@"))
                        {
                            local = net;
                            localFound = true;
                            break;
                        }
                    }
                    if (!localFound)
                    {
                        for (int i = 0; i < adapterCollections.Count; i++)
                        {
                            Adapter net = adapterCollections[i];
                            if (net.NetConnectionID != null)
                            {
                                // Exact, case-sensitive comparison, so a name such as 本地连接 2 does
                                // not match.
                                if (net.NetConnectionID == "本地连接" || net.NetConnectionID == "本地連線" || net.NetConnectionID == "Local connection")
                                {
                                    local = net;
                                    localFound = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!localFound)
                    {
                        // Neither name rule matched, so the first adapter in WMI order is used.
                        local = adapterCollections[0];
                    }
                }
                else if (adapterCollections.Count == 1)
                {
                    local = adapterCollections[0];
                }

            }
            // Reached only when the collection is empty.
            if (local == null)
            {
                return null;
            }
            //隧道 ISATAP
            //Tunnel ISATAP
            if (!IsVirtualPNPDeviceID(local.PNPDeviceID))
            {
                // Only the chosen adapter gets Physical set; every other entry in Items keeps the
                // default false.
                local.Physical = IsPhysical(local.NetConnectionID, local.PNPDeviceID);
            }
            else
            {
                // A device ID in the fixed virtual list counts as not physical without consulting
                // the registry.
                local.Physical = false;
            }
            return local;
        }
        #endregion

        #region 判断是否为物理网卡
        /// <summary>
        /// 判断是否为物理网卡
        /// </summary>
        /// <param name="name">网络连接名</param>
        /// <param name="pnpDeviceID">设备ID</param>
        /// <returns></returns>
        private bool IsPhysical(string name, string pnpDeviceID)
        {

            // The result defaults to true: without the cross table, or without a row matching both
            // the name and the device ID, the adapter counts as physical.
            if (regCross != null)
            {
                DataRow[] rows = regCross.Select(string.Format("Name = '{0}' and PnpInstanceID='{1}'", EscapeFilterValue(name), EscapeFilterValue(pnpDeviceID)));
                // Only the first matching row is examined; the cross table has no key, so more
                // than one row can match.
                if (rows.Length > 0)
                {
                    // A non-empty address is a MAC override, which only a virtual adapter has.
                    if (rows[0]["NetWorkAddress"] != System.Convert.DBNull && !string.IsNullOrEmpty(rows[0]["NetWorkAddress"].ToString()))
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
            return true;
        }
        #endregion

        #region 注册表项
        /// <summary>
        /// 注册表项
        /// </summary>
        public DataTable RegClass
        {
            get
            {
                return regClass;
            }
        }
        /// <summary>
        /// 网络连接名
        /// </summary>
        public DataTable RegNetwork
        {
            get
            {
                return regNetwork;
            }
        }
        /// <summary>
        /// 网络表交叉项
        /// </summary>
        public DataTable RegCross
        {
            get
            {
                return regCross;
            }
        }
        /// <summary>
        /// 获取注册表项{4D36E972-E325-11CE-BFC1-08002BE10318}
        /// Obtaining the registry key {4D36E972-E325-11CE-BFC1-08002BE10318}
        /// </summary>
        /// <returns></returns>
        private DataTable GetRegClass()
        {
            DataTable regClass = dtRegClass();
            string regkey = @"SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}";
            RegistryKey reg = Registry.LocalMachine;
            // A null result from OpenSubKey makes the next line throw, which the constructor's
            // catch absorbs.
            RegistryKey skey = reg.OpenSubKey(regkey);

            RegistryKey nkey;
            string[] subkeyNames = skey.GetSubKeyNames();
            for (int i = 0; i < subkeyNames.Length; i++)
            {
                // Skips the Properties subkey in any letter case; IsMacID would also reject it.
                if (subkeyNames[i].ToLower() == "properties")
                {
                    continue;
                }
                // Only subkeys named with exactly four digits, e.g. 0007, are read as adapter
                // entries.
                if (IsMacID(subkeyNames[i]))
                {

                    try
                    {
                        // Each entry is read inside its own try, so an unreadable subkey or a
                        // duplicate NetCfgInstanceId drops only that entry. The primary key
                        // rejects a duplicate on Add.
                        nkey = reg.OpenSubKey(regkey + @"\" + subkeyNames[i]);
                        object NetCfgInstanceId = nkey.GetValue("NetCfgInstanceId", null);
                        // Registry value names are case-insensitive, so this also finds a value
                        // stored as NetworkAddress.
                        object NetworkAddress = nkey.GetValue("networkaddress", null);
                        nkey.Close();


                        if (NetCfgInstanceId != null)
                        {

                            DataRow row = regClass.NewRow();
                            // Upper-cased so it matches the upper-cased subkey names that key the
                            // network table.
                            row["NetCfgInstanceId"] = GetUpperTrim(NetCfgInstanceId);
                            // The user's address override is only read, never removed: IsPhysical
                            // takes an adapter that has one for a virtual adapter.
                            row["networkaddress"] = GetUpperTrim(NetworkAddress);
                            // The address was assigned through the lower-case column name.
                            // DataTable column lookup falls back to a case-insensitive match, so
                            // the value lands in NetWorkAddress.
                            regClass.Rows.Add(row);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            skey.Close();
            return regClass;
        }


        /// <summary>
        /// //获取网络连接名
        /// //Get the network connection name
        /// </summary>
        /// <returns></returns>
        private DataTable GetRegNetwork()
        {
            DataTable network = dtRegNetwork();
            //(CLSID)               {4D36E972-E325-11CE-BFC1-08002BE10318}是固定的
            string regkey = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}";
            RegistryKey reg = Registry.LocalMachine;
            // Same risk as in GetRegClass: a missing key throws, and the constructor's catch
            // leaves this table null.
            RegistryKey skey = reg.OpenSubKey(regkey);
            RegistryKey nkey;
            string[] subkeyNames = skey.GetSubKeyNames();
            for (int i = 0; i < subkeyNames.Length; i++)
            {
                // Only subkeys with a Connection child are read; for the others OpenSubKey gives
                // null and they are skipped.
                nkey = reg.OpenSubKey(regkey + @"\" + subkeyNames[i] + @"\Connection");
                if (nkey != null)
                {
                    object Name = nkey.GetValue("Name", null);
                    object PnpInstanceID = nkey.GetValue("PnpInstanceID", null);
                    // Both values are required: Name becomes the connection name, and
                    // PnpInstanceID is the device ID used for lookups.
                    if (Name != null && PnpInstanceID != null)
                    {
                        DataRow row = network.NewRow();
                        row["Name"] = GetTrim(Name);
                        // The subkey name itself is the NetCfgInstanceId. Registry key names are
                        // unique regardless of case, so upper-casing cannot create a duplicate
                        // primary key.
                        row["NetCfgInstanceId"] = GetUpperTrim(subkeyNames[i]);
                        row["PnpInstanceID"] = GetUpperTrim(PnpInstanceID);

                        network.Rows.Add(row);
                    }
                    nkey.Close();
                }
            }
            skey.Close();
            return network;
        }
        /// <summary>
        /// 交叉表
        /// </summary>
        /// <param name="_class"></param>
        /// <param name="network"></param>
        /// <returns></returns>
        private DataTable GetRegCross(DataTable _class, DataTable network)
        {
            DataTable cross = dtRegCross();
            //以网络适配器为准，因为网络适配器一定是实例化的（驱动正常）
            foreach (DataRow row in network.Rows)
            {
                // Rows.Find uses the class table's primary key; connections without a class entry
                // are left out of the cross table.
                DataRow newRow = _class.Rows.Find(row["NetCfgInstanceId"].ToString());
                if (newRow != null)
                {
                    DataRow crossRow = cross.NewRow();
                    crossRow["Name"] = row["Name"];
                    crossRow["PnpInstanceID"] = row["PnpInstanceID"];
                    //增加mac ID, 有MACID的为虚拟网卡驱动
                    crossRow["NetWorkAddress"] = newRow["NetWorkAddress"];
                    // Each row combines the connection name and device ID from the network table
                    // with the address override from the class entry, which IsPhysical reads.
                    cross.Rows.Add(crossRow);
                }
            }
            return cross;
        }
        /// <summary>
        /// 是否为Win2K系统
        /// 
        /// Whether it is Win2K system
        /// </summary>
        /// <returns></returns>
        private bool IsWin2k()
        {
            OperatingSystem os = Environment.OSVersion;
            Boolean flag = false;
            switch (os.Platform)
            {
                case PlatformID.Win32NT:
                    // Only NT version 5.0 counts; every other version or platform yields false.
                    if (os.Version.Major == 5 && os.Version.Minor == 0)
                    {
                        flag = true;
                    }
                    break;
                case PlatformID.Win32Windows:
                    break;
            }
            return flag;
        }
        #endregion

        #region 判断是否为虚拟网卡

        /// <summary>
        /// 判断是否为虚拟网卡
        /// </summary>
        /// <param name="PNPDeviceID"></param>
        /// <returns></returns>
        public bool IsVirtualPNPDeviceID(string PNPDeviceID)
        {
            if (PNPDeviceID != null)
            {
                // Matching is an exact, case-sensitive comparison against a single fixed ID; a
                // null ID is never virtual.
                ArrayList arr = new ArrayList();
                arr.Add(@"PCI\VEN_1011&DEV_0009&SUBSYS_21140A00&REV_20\3&267A616A&0&50");
                if (arr.Contains(PNPDeviceID))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Null passes through as null; anything else becomes its trimmed ToString text.
        /// </summary>
        private string GetTrim(object o)
        {
            if (o == null)
            {
                return null;
            }
            return o.ToString().Trim();
        }
        /// <summary>
        /// Same as GetTrim, then upper-cased with the current culture.
        /// </summary>
        private string GetUpperTrim(object o)
        {
            if (o == null)
            {
                return null;
            }
            return o.ToString().Trim().ToUpper();
        }
        /// <summary>
        /// Doubles single quotes, which is how a quote is escaped inside a DataTable filter string
        /// literal; null stays null.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否为MAC网卡硬件ID
        /// 
        /// Whether a MAC network card hardware identification
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsMacID(string value)
        {
            bool flag = false;
            if (value != null && value.Trim() != "")
            {
                // $ also matches before a trailing newline, so the comparison with m.Value is
                // needed to reject 0007 followed by a newline. Example: 0007 passes, while 007 and
                // 00071 fail.
                Match m = Regex.Match(value, @"^\d{4}$");
                if (m.Success && value == m.Value)
                {
                    flag = true;
                }
            }

            return flag;
        }


        private DataTable dtRegClass()
        {
            DataTable table = new DataTable();
            table.TableName = "Class";
            table.Columns.Add("NetCfgInstanceId", System.Type.GetType("System.String"));
            table.Columns.Add("NetWorkAddress", System.Type.GetType("System.String"));
            // The primary key lets GetRegCross call Rows.Find on this table and makes Rows.Add
            // throw on a duplicate NetCfgInstanceId.
            table.PrimaryKey = new DataColumn[] { table.Columns["NetCfgInstanceId"] };
            return table;
        }
        private DataTable dtRegNetwork()
        {
            DataTable table = new DataTable();
            table.TableName = "Network";
            table.Columns.Add("Name", System.Type.GetType("System.String"));
            table.Columns.Add("NetCfgInstanceId", System.Type.GetType("System.String"));
            table.Columns.Add("PnpInstanceID", System.Type.GetType("System.String"));
            // Keyed like the class table, on the upper-cased NetCfgInstanceId.
            table.PrimaryKey = new DataColumn[] { table.Columns["NetCfgInstanceId"] };

            return table;
        }
        private DataTable dtRegCross()
        {
            DataTable table = new DataTable();
            table.TableName = "Cross";
            table.Columns.Add("Name", System.Type.GetType("System.String"));
            table.Columns.Add("PnpInstanceID", System.Type.GetType("System.String"));
            table.Columns.Add("NetWorkAddress", System.Type.GetType("System.String"));
            // No primary key, so several rows may share a name and device ID.
            return table;
        }
        #region 适配器

        /// <summary>
        /// 适配器
        /// Adapter
        /// </summary>
        [Serializable]
        public class Adapter
        {
            public String AdapterType;
            /// <summary>
            /// The WMI Index of the adapter, or 0 when WMI gave none.
            /// </summary>
            public int Index;
            /// <summary>
            /// 网卡实例名
            /// 
            /// Network card instance name
            /// </summary>
            public String Name;
            /// <summary>
            /// MAC物理网卡地址
            /// 
            /// The MAC hardware network card address
            /// </summary>
            public String MacAddress;
            /// <summary>
            /// 设备ID
            /// 
            /// Device id
            /// </summary>
            public String PNPDeviceID;
            /// <summary>
            /// 网络连接名
            /// 
            /// Name network connection name
            /// </summary>
            public String NetConnectionID;
            /// <summary>
            /// 是否是物理网卡
            /// Is it a physical network card
            /// </summary>
            public bool Physical;
        }

        #endregion

        #region 适配器集合
        /// <summary>
        /// 适配器集合
        /// </summary>
        [Serializable]
        public class AdapterCollections
        {
            /// <summary>
            /// Keeps insertion order, which is the WMI result order.
            /// </summary>
            private List<Adapter> items;
            public AdapterCollections()
            {
                items = new List<Adapter>();
            }
            /// <summary>
            /// Read-only positional access; an index outside 0 to Count-1 throws from the
            /// underlying list.
            /// </summary>
            public Adapter this[int i]
            {
                get
                {
                    return items[i];
                }
            }

            public void Add(Adapter adapter)
            {
                items.Add(adapter);
            }

            public int Count
            {
                get
                {
                    return items.Count;
                }
            }

            public void Clear()
            {
                items.Clear();
            }

            /// <summary>
            /// A public GetEnumerator is enough for foreach to work on this collection, even though
            /// the class implements no enumerable interface.
            /// </summary>
            public IEnumerator<Adapter> GetEnumerator()
            {
                foreach (Adapter net in items)
                {
                    yield return net;
                }
            }
        }

        #endregion
    }
}
