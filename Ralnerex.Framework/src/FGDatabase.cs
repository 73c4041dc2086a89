/*
 * Keeps the app's local data in one SQLite connection obtained through the Xamarin.Forms
 * DependencyService, and also defines Grouping, a keyed ObservableCollection that stands apart
 * from the database class. FGDatabase's constructor fetches the connection and makes sure each
 * table exists. After that, every method takes a lock on one static object before touching the
 * connection, so calls from several threads or several FGDatabase instances run one at a time.
 * Read methods turn their query into a List before the lock is released, and Clear methods delete
 * all rows of their table. Most save methods insert blindly, while a few first look for a row with
 * the same group name, ContactId, ClinicNo, ModuleName, CreateTime or DoctorCode and then skip,
 * update or return that row's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SQLite;
using Ralnerex.Core;
using System.Collections.ObjectModel;
using System.Collections;

namespace Ralnerex.Framework
{
    /// <summary>
    /// An ObservableCollection that also carries a Key, filled once from a sequence at
    /// construction; later changes go through the normal collection methods and raise change events
    /// as usual.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        /// <summary>
        /// Set only by the constructor; the private setter keeps outside code from re-keying a
        /// group after it is built.
        /// </summary>
        public K Key { get; private set; }

        /// <summary>
        /// Copies items in enumeration order; a null items argument makes the foreach throw
        /// NullReferenceException, while an empty sequence yields an empty group with its key.
        /// </summary>
        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding through the protected Items list skips ObservableCollection's
            // CollectionChanged and PropertyChanged notifications, which no handler could be
            // listening for inside the constructor anyway.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }

    /// <summary>
    /// Wrapper around a single SQLiteConnection; construct it only after the platform project has
    /// registered an ISQLite implementation, since the constructor both opens the connection and
    /// creates tables.
    /// </summary>
    public class FGDatabase
    {
        /// <summary>
        /// Static, so one lock is shared by every FGDatabase instance; two instances holding
        /// different connections still never run their queries at the same time. Monitor locks are
        /// re-entrant for the holding thread, which lets InsertAllModDisplay call
        /// RemoveAllModDisplay while already inside the lock.
        /// </summary>
        static object locker = new object();
        /// <summary>
        /// Assigned once in the constructor and used under the lock by all other methods.
        /// </summary>
        SQLiteConnection database;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Ralnerex.Framework.FGDatabase"/> class.
        /// if the database doesn't exist, it will create the database and all the tables.
        /// </summary>
        public FGDatabase()
        {
            var sqlite=DependencyService.Get<ISQLite>();
            // DependencyService.Get returns null when no class is registered for ISQLite, so
            // construction fails here instead of with a null reference on the first query.
            if (sqlite == null)
            {
                throw new Exception("初始化数据库失败");
            }
            // How the connection is opened and where the database file lives is decided by the
            // ISQLite implementation, not by this class.
            database = sqlite.GetConnection();
            //创建表
            database.CreateTable<TokenModel>();
            // sqlite-net's CreateTable creates a missing table and adds new columns to an existing
            // one but keeps its rows, so running the constructor on every start does not clear
            // saved data.
            database.CreateTable<dbUserInfo>();
            database.CreateTable<dbUserModule>();
            database.CreateTable<dbUserMenu>();
            database.CreateTable<dbUserOperate>();
            database.CreateTable<dbContacts>();
            database.CreateTable<dbContactsSpecies>();
            database.CreateTable<dbContactsSup>();
            database.CreateTable<dbContactsSupInfo>();
            database.CreateTable<dbContactGroup>();
            database.CreateTable<dbContactGroupDetail>();
            database.CreateTable<dbPatient>();
            database.CreateTable<dbClinicPatient>();
            database.CreateTable<dbModuleDisplay>();
            database.CreateTable<dbPatientMemo>();
            database.CreateTable<dbPatientMemoImage>();
            database.CreateTable<dbPatientIn>();
            database.CreateTable<dbAfficheStatus>();
            database.CreateTable<dbUserDeptPermissions>();
            database.CreateTable<dbPatientFavor>();
            // Only models listed here get a table; Table, Insert or DeleteAll on a model whose
            // table was never created fails with a no-such-table error from SQLite.
            database.CreateTable<dbCommonContact>();
        }

        /// <summary>
        /// Returns every stored token row; it is empty on first run or after ClearToken.
        /// </summary>
        public List<TokenModel> GetToken()
        {
            lock (locker)
            {
                // Table<T>() is lazy, so ToList runs the SELECT while the lock is still held and
                // the caller gets a finished list rather than a query that would execute later
                // without the lock. Every read method below follows the same pattern.
                return (from i in database.Table<TokenModel>() select i).ToList();
            }
        }

        /// <summary>
        /// Replaces the stored token: ClearToken deletes all token rows, then the new one is
        /// inserted, so after a save GetToken returns just this item. The clear and the insert take
        /// the lock separately, one after the other.
        /// </summary>
        public int SaveToken(TokenModel item)
        {
            ClearToken();
            lock (locker)
            {
                // Insert returns the number of rows added, 1 on success.
                return database.Insert(item);
            }
        }

        /// <summary>
        /// 清除保存的用户权限
        /// </summary>
        /// <returns>The authority.</returns>
        public int ClearToken()
        {
            lock (locker)
            {
                // Returns how many token rows were deleted, 0 if none were stored.
                return database.DeleteAll<TokenModel>();
            }
        }

        /// <summary>
        /// 保存当前登陆用户信息
        /// </summary>
        /// <returns>The user info.</returns>
        /// <param name="user">User.</param>
        public int SaveUserInfo(dbUserInfo user)
        {
            lock (locker)
            {
                // Plain insert with no check for an existing user; saving twice leaves two rows,
                // so clear with ClearAuthority first to keep a single one.
                return database.Insert(user);
            }
        }

        /// <summary>
        /// 获取当前登陆用户信息
        /// </summary>
        /// <returns>The user info.</returns>
        public List<dbUserInfo> GetUserInfo()
        {
            lock (locker)
            {
                // Returns all saved user rows, an empty list when nothing has been saved.
                return (from i in database.Table<dbUserInfo>() select i).ToList();
            }
        }

        public int SaveUserModule(dbUserModule module)
        {
            lock (locker)
            {
                // Like SaveUserInfo, inserts without checking for an existing row.
                return database.Insert(module);
            }
        }

        public List<dbUserModule> GetUserModule()
        {
            lock (locker)
            {
                return (from i in database.Table<dbUserModule>() select i).ToList();
            }
        }

        public int SaveUserMenu(dbUserMenu menu)
        {
            lock (locker)
            {
                return database.Insert(menu);
            }
        }

        public int SaveAllUserMenu(List<dbUserMenu> listdb)
        {
            lock (locker)
            {
                // InsertAll writes the whole list inside one transaction by default in sqlite-net
                // and returns the number of rows inserted; an empty list inserts nothing and
                // returns 0.
                return database.InsertAll(listdb);
            }
        }

        public List<dbUserMenu> GetUserMenu()
        {
            lock (locker)
            {
                return (from i in database.Table<dbUserMenu>() select i).ToList();
            }
        }

        /// <summary>
        /// Wipes the user info, module and menu tables in that order under one lock; token rows and
        /// dept permissions are kept and need ClearToken and ClearUserDept. Returns nothing, so the
        /// deleted counts are discarded.
        /// </summary>
        public void ClearAuthority()
        {
            lock (locker)
            {
                database.DeleteAll<dbUserInfo>();
                database.DeleteAll<dbUserModule>();
                database.DeleteAll<dbUserMenu>();
            }
        }

        public int SaveUserDept(dbUserDeptPermissions dept)
        {
            lock (locker)
            {
                // Inserts without a duplicate check; ClearUserDept is the only method here that
                // removes these rows.
                return database.Insert(dept);
            }
        }

        public List<dbUserDeptPermissions> GetUserDept()
        {
            lock (locker)
            {
                return (from i in database.Table<dbUserDeptPermissions>() select i).ToList();
            }
        }

        public void ClearUserDept()
        {
            lock (locker)
            {
                database.DeleteAll<dbUserDeptPermissions>();
            }
        }

        /// <summary>
        /// Get the items in th database.
        /// </summary>
        /// <returns>Return the list.</returns>
        public List<dbContacts> GetContacts()
        {
            lock (locker)
            {
                return (from i in database.Table<dbContacts>() select i).ToList();
            }
        }

        /// <summary>
        /// 获取一个联系人对象.
        /// </summary>
        /// <returns>The contacts.</returns>
        /// <param name="_conid">Conid.</param>
        public dbContacts GetContacts(int _conid)
        {
            lock (locker)
            {
                // Looks up by the caller-assigned primary key; returns null when no contact has
                // that Id.
                return database.Table<dbContacts>().FirstOrDefault(c => c.Id == _conid);
            }
        }

        /// <summary>
        /// Save the item.
        /// </summary>
        /// <returns>Return the save status.</returns>
        /// <param name="item">Item.</param>
        public int SaveContacts(dbContacts item)
        {
            lock(locker){
                // dbContacts has a primary key without AutoIncrement, so item.Id must be set by
                // the caller, and inserting an Id already in the table is rejected by SQLite's key
                // constraint.
                return database.Insert(item);
            }
        }

        /// <summary>
        /// Remove the specified conatct.
        /// </summary>
        /// <returns>Return the delete status.</returns>
        /// <param name="item">Item.</param>
        public int RemoveContact(dbContacts item)
        {
            lock (locker)
            {
                // Deletes by primary key only, so the other fields of item are ignored; returns 1
                // when the row existed and 0 otherwise.
                return database.Delete<dbContacts>(item.Id);
            }
        }

        /// <summary>
        /// 清空联系人
        /// </summary>
        /// <returns>The contact.</returns>
        public int ClearContact()
        {
            lock (locker)
            {
                return database.DeleteAll<dbContacts>();
            }
        }

        public int SaveAllContact(List<dbContacts> listdb)
        {
            lock (locker)
            {
                // Same transaction and count behaviour as SaveAllUserMenu; one Id in the list that
                // already exists makes the insert fail and the transaction is rolled back.
                return database.InsertAll(listdb);
            }
        }

        public List<dbContactsSupInfo> GetContactsSupInfo()
        {
            lock (locker)
            {
                return (from i in database.Table<dbContactsSupInfo>() select i).ToList();
            }
        }

        public int SaveContactsSupInfo(dbContactsSupInfo item)
        {
            lock (locker)
            {
                return database.Insert(item);
            }
        }

        public int SaveAllContactsSupInfo(List<dbContactsSupInfo> listdb)
        {
            lock (locker)
            {
                return database.InsertAll(listdb);
            }
        }

        public int RemoveContacts(dbContactsSupInfo item)
        {
            lock (locker)
            {
                // Removes one dbContactsSupInfo row by its auto-increment Id; dbContacts rows are
                // not touched.
                return database.Delete<dbContactsSupInfo>(item.Id);
            }
        }

        public int ClearContactsSupInfo()
        {
            lock (locker)
            {
                return database.DeleteAll<dbContactsSupInfo>();
            }
        }

        public List<dbContactsSpecies> GetContactSpecies()
        {
            lock (locker)
            {
                return (from i in database.Table<dbContactsSpecies>() select i).ToList();
            }
        }

        public int SaveContactSpecies(dbContactsSpecies spe)
        {
            lock (locker)
            {
                return database.Insert(spe);
            }
        }

        public int SaveAllContactSpecies(List<dbContactsSpecies> listdb)
        {
            lock (locker)
            {
                return database.InsertAll(listdb);
            }
        }

        public int ClearContactSpecies()
        {
            lock (locker)
            {
                return database.DeleteAll<dbContactsSpecies>();
            }
        }

        public List<dbContactsSup> GetContactsSup()
        {
            lock (locker)
            {
                return (from i in database.Table<dbContactsSup>() select i).ToList();
            }
        }

        public int SaveContactsSup(dbContactsSup sup)
        {
            lock (locker)
            {
                return database.Insert(sup);
            }
        }

        public int SaveAllContactsSup(List<dbContactsSup> listdb)
        {
            lock (locker)
            {
                return database.InsertAll(listdb);
            }
        }

        public int ClearContactSup()
        {
            lock (locker)
            {
                return database.DeleteAll<dbContactsSup>();
            }
        }

        public List<dbContactGroup> GetContactGroup()
        {
            lock (locker)
            {
                return database.Table<dbContactGroup>().ToList();
            }
        }

        public dbContactGroup GetContactGroup(string name)
        {
            lock (locker)
            {
                // Exact match as SQLite's = compares text, so letter case must agree; returns null
                // when no group has the name.
                return database.Table<dbContactGroup>().FirstOrDefault(c => c.group_name == name);
            }
        }

        public int ClearContactGroup()
        {
            lock (locker)
            {
                // Deletes only the group rows; their dbContactGroupDetail rows stay, unlike
                // removeContactGroup, which removes both.
                return database.DeleteAll<dbContactGroup>();
            }
        }

        /// <summary>
        /// Removes the contact group.
        /// </summary>
        /// <returns>The contact group.</returns>
        /// <param name="group">Group.</param>
        public int removeContactGroup(dbContactGroup group)
        {
            lock (locker)
            {
                // Deletes a group together with its members: first each dbContactGroupDetail whose
                // group_id equals group.Id, then the group row itself, all under one lock so no
                // other FGDatabase call runs between the two steps.
                int _id = group.Id;
                var details = database.Table<dbContactGroupDetail>().Where(c => c.group_id == _id).ToList();
                foreach (var item in details)
                {
                    database.Delete<dbContactGroupDetail>(item.Id);
                }
                // The return is only the group's delete count, 1 or 0; the number of member rows
                // removed is not reported.
                return database.Delete<dbContactGroup>(group.Id);
            }
        }

        /// <summary>
        /// Saves the contact group.
        /// </summary>
        /// <returns>The contact group.</returns>
        /// <param name="item">Item.</param>
        public int SaveContactGroup(dbContactGroup item)
        {
            lock (locker)
            {
                // Refuses a second group with the same group_name: saving "Ward A" twice inserts
                // once and returns 1, then returns 0 with nothing written, so 0 signals a
                // duplicate.
                var groups = database.Table<dbContactGroup>().Where(c => c.group_name == item.group_name);
                if (groups != null && groups.ToList().Count > 0)
                {
                    //分组不可重复
                    return 0;
                }
                // On success sqlite-net also writes the new auto-increment value into item.Id,
                // which can then be passed as gid to SaveContactGroupDetail.
                return database.Insert(item);
            }
        }

        public int UpdateContactGroup(dbContactGroup item)
        {
            lock (locker)
            {
                // Writes all columns of the row whose Id matches item.Id and returns 1, or 0 if no
                // such row exists; unlike SaveContactGroup it does not check group_name for
                // duplicates.
                return database.Update(item);
            }
        }

        /// <summary>
        /// Gets the contact group detail.
        /// </summary>
        /// <returns>The contact group detail.</returns>
        public List<dbContactGroupDetail> GetContactGroupDetail()
        {
            lock (locker)
            {
                return database.Table<dbContactGroupDetail>().ToList();
            }
        }

        /// <summary>
        /// Gets the contact group detail.
        /// </summary>
        /// <returns>The contact group detail.</returns>
        /// <param name="_id">I.</param>
        public List<dbContactGroupDetail> GetContactGroupDetail(int _id)
        {
            lock (locker)
            {
                // All member rows of one group; empty when the group has none or does not exist.
                return database.Table<dbContactGroupDetail>().Where(c => c.group_id == _id).ToList();
            }
        }

        /// <summary>
        /// Saves the contact group detail.
        /// </summary>
        /// <returns>The contact group detail.</returns>
        /// <param name="gid">The group whose details are replaced.</param>
        /// <param name="items">Items, empty when the group has no members left.</param>
        public int SaveContactGroupDetail(int gid, List<dbContactGroupDetail> items)
        {
            // Replaces a group's members: each existing detail row with group_id equal to gid is
            // deleted one by one, then each item is inserted. Example: a group with 5 members
            // saved with a list of 3 ends with 3 rows and returns 3.
            lock (locker)
            {
                int inserted = 0;
                var gdatails = database.Table<dbContactGroupDetail>().Where(c => c.group_id == gid).ToList();
                foreach (var item in gdatails)
                {
                    database.Delete<dbContactGroupDetail>(item.Id);
                }
                // Items are inserted as given; their group_id is not set from gid, so each must
                // already carry gid or it will not appear in GetContactGroupDetail(gid) and will
                // survive the next replace of that group.
                foreach (var item in items)
                {
                    // Each successful Insert returns 1, so the sum counts rows written.
                    inserted += database.Insert(item);
                }

                return inserted;
            }
        }

        /// <summary>
        /// 清除所有联系人相关本地数据库数据
        /// </summary>
        /// <returns>清除数据数</returns>
        public int clearContactAllData()
        {
            lock (locker)
            {
                // Empties all the contact tables, including groups, their members and common
                // contacts, in one locked block; the return is 0 whatever was deleted, not a count
                // of rows.
                database.DeleteAll<dbContacts>();
                database.DeleteAll<dbContactsSpecies>();
                database.DeleteAll<dbContactsSup>();
                database.DeleteAll<dbContactsSupInfo>();
                database.DeleteAll<dbContactGroup>();
                database.DeleteAll<dbContactGroupDetail>();
                database.DeleteAll<dbCommonContact>();
                return 0;
            }
        }

        #region 常用联系人

        /// <summary>
        /// Adds a common contact only if no row has the same ContactId: returns 1 when inserted and
        /// 0 when one already exists, so each contact appears at most once through this path.
        /// </summary>
        public int SaveCommonContact(dbCommonContact entity)
        {
            lock (locker)
            {
                var common = database.Table<dbCommonContact>().Where(c => c.ContactId == entity.ContactId);
                if (common == null || common.ToList().Count == 0)
                {
                    return database.Insert(entity);
                }
                return 0;
            }
        }

        /// <summary>
        /// Looks the row up by ContactId rather than by entity.Id and deletes the first match only;
        /// returns 0 when none matches.
        /// </summary>
        public int RemoveCommonContact(dbCommonContact entity)
        {
            lock (locker)
            {
                var common = database.Table<dbCommonContact>().Where(c => c.ContactId == entity.ContactId).FirstOrDefault();
                if (common != null)
                {
                    return database.Delete<dbCommonContact>(common.Id);
                }
                return 0;
            }
        }

        public List<dbCommonContact> GetCommonContact()
        {
            lock (locker)
            {
                return database.Table<dbCommonContact>().ToList();
            }
        }

        public int ClearCommonContact()
        {
            lock (locker)
            {
                return database.DeleteAll<dbCommonContact>();
            }
        }

        #endregion


        /// <summary>
        /// Plain insert with no duplicate check; RemovePatient deletes by the row's Id.
        /// </summary>
        public int SavePatient(dbPatient patient)
        {
            lock (locker)
            {
                return database.Insert(patient);
            }
        }

        public int RemovePatient(dbPatient patient)
        {
            lock (locker)
            {
                return database.Delete<dbPatient>(patient.Id);
            }
        }

        public List<dbPatient> GetPatients()
        {
            lock (locker)
            {
                return database.Table<dbPatient>().ToList();
            }
        }

        /// <summary>
        /// Clinic patients and the in-hospital patients below follow the same insert, delete-by-Id
        /// and full-list pattern as dbPatient.
        /// </summary>
        public int SaveClinPatient(dbClinicPatient patient)
        {
            lock (locker)
            {
                return database.Insert(patient);
            }
        }

        public int RemoveClinicPatients(dbClinicPatient patient)
        {
            lock (locker)
            {
                return database.Delete<dbClinicPatient>(patient.Id);
            }
        }

        public List<dbClinicPatient> GetClinicPatients()
        {
            lock (locker)
            {
                return database.Table<dbClinicPatient>().ToList();
            }
        }
        #region 在院病人
        public int SavePatientIn(dbPatientIn patient)
        {
            lock (locker)
            {
                return database.Insert(patient);
            }
        }

        public int RemovePatientIn(dbPatientIn patient)
        {
            lock (locker)
            {
                return database.Delete<dbPatientIn>(patient.Id);
            }
        }

        public List<dbPatientIn> GetPatientIn()
        {
            lock (locker)
            {
                return database.Table<dbPatientIn>().ToList();
            }
        }
        #endregion 

        #region 病人收藏操作
        /// <summary>
        /// Keeps one favourite per ClinicNo. When none exists the entity is inserted and 1 is
        /// returned; when one exists nothing is written and the passed entity's own Id is returned,
        /// not the stored row's.
        /// </summary>
        public int SavePatientFavor(dbPatientFavor entity)
        {
            lock (locker)
            {
                var existing = database.Table<dbPatientFavor>().Where(p => p.ClinicNo == entity.ClinicNo).FirstOrDefault();
                if (existing == null)
                {
                    return database.Insert(entity);
                }
                else
                {
                    return entity.Id;
                }
            }
        }

        /// <summary>
        /// Deletes every favourite with the same ClinicNo, so extra copies are cleared as well;
        /// entity.Id is not used.
        /// </summary>
        public int RemovePatientFavor(dbPatientFavor entity)
        {
            lock (locker)
            {
                var ents = database.Table<dbPatientFavor>().Where(p => p.ClinicNo == entity.ClinicNo);
                if (ents != null)
                {
                    foreach (var item in ents)
                    {
                        database.Delete<dbPatientFavor>(item.Id);
                    }
                    return 1;
                }
                return 0;
            }
        }

        public List<dbPatientFavor> GetPatientFavor()
        {
            lock (locker)
            {
                return database.Table<dbPatientFavor>().ToList();
            }
        }

        public int ClearPatientFavor()
        {
            lock (locker)
            {
                return database.DeleteAll<dbPatientFavor>();
            }
        }
        #endregion

        #region 模块处理
        /// <summary>
        /// Keeps one row per ModuleName, and the two outcomes return different kinds of number: an
        /// insert returns the row count 1, while an existing module returns its Id, e.g. 7 for the
        /// row stored with Id 7.
        /// </summary>
        public int SaveModDisplay(dbModuleDisplay display)
        { 
            lock(locker){
                var existing = database.Table<dbModuleDisplay>().Where(p => p.ModuleName == display.ModuleName).FirstOrDefault();
                if (existing == null)
                {
                    return database.Insert(display);
                }
                return existing.Id;
            }
        }

        /// <summary>
        /// Replaces the whole table: all rows are deleted, then displays is inserted and the
        /// inserted count returned. Names within displays are not de-duplicated.
        /// </summary>
        public int InsertAllModDisplay(List<dbModuleDisplay> displays)
        {
            lock (locker)
            {
                // RemoveAllModDisplay takes the same lock again; this works because the thread
                // already holds it and Monitor locks are re-entrant.
                RemoveAllModDisplay();
                return database.InsertAll(displays);
            }
        }

        /// <summary>
        /// Deletes every module display row, discarding the RateCount totals that UpdateModRate has
        /// built up.
        /// </summary>
        public void RemoveAllModDisplay()
        {
            lock (locker)
            {
                database.DeleteAll<dbModuleDisplay>();
            }
        }

        public int RemoveModDisplay(dbModuleDisplay display)
        {
            lock (locker)
            {
                string _name=display.ModuleName;
                // Finds the row by ModuleName, not by display.Id, and deletes it; returns 1 when
                // found and 0 otherwise.
                var mod = database.Table<dbModuleDisplay>().FirstOrDefault(c => c.ModuleName == _name);
                if (mod != null)
                {
                    return database.Delete<dbModuleDisplay>(mod.Id);
                }
                return 0;
            }
        }

        /// <summary>
        /// 获取所有模块
        /// </summary>
        /// <returns>The mod displays.</returns>
        public List<dbModuleDisplay> GetModDisplays()
        {
            lock (locker)
            {
                return database.Table<dbModuleDisplay>().ToList();
            }
        }

        /// <summary>
        /// 更新模块使用次数
        /// </summary>
        /// <returns>The mod rate.</returns>
        /// <param name="moudlename">Moudlename.</param>
        public int UpdateModRate(string moudlename)
        {
            lock (locker)
            {
                // Adds one use to the module's RateCount and returns the new count: a module at 4
                // becomes 5 and 5 is returned. An unknown name changes nothing and returns 0.
                var item = database.Table<dbModuleDisplay>().FirstOrDefault(c => c.ModuleName == moudlename);
                    if (item != null)
                    {
                        item.RateCount += 1;
                        // Update writes back all columns of the row by its primary key; the read
                        // and the write happen under one lock, so two FGDatabase calls cannot both
                        // read 4 and both write 5.
                        database.Update(item);
                        return item.RateCount;
                    }
                return 0;
            }
        }
        #endregion

        #region 备忘录
        /// <summary>
        /// Memo and memo image rows use plain insert, delete by Id and full-table reads; removing a
        /// memo leaves dbPatientMemoImage rows in place.
        /// </summary>
        public int SavePatientMemo(dbPatientMemo patientMemo)
        {
            lock (locker)
            {
                return database.Insert(patientMemo);
            }
        }

        public int RemovePatientMemo(dbPatientMemo patientMemo)
        {
            lock (locker)
            {
                return database.Delete<dbPatientMemo>(patientMemo.Id);
            }
        }

        public List<dbPatientMemo> GetPatientMemo()
        {
            lock (locker)
            {
                return database.Table<dbPatientMemo>().ToList();
            }
        }
        
        public int SavePatientMemoImage(dbPatientMemoImage patientMemoImage)
        {
            lock (locker)
            {
                return database.Insert(patientMemoImage);
            }
        }

        public int RemovePatientMemoImage(dbPatientMemoImage patientMemoImage)
        {
            lock (locker)
            {
                return database.Delete<dbPatientMemoImage>(patientMemoImage.Id);
            }
        }

        public List<dbPatientMemoImage> GetPatientMemoImage()
        {
            lock (locker)
            {
                return database.Table<dbPatientMemoImage>().ToList();
            }
        }
        #endregion

        #region 公示表查看状态
        /// <summary>
        /// 保存查看状态
        /// </summary>
        /// <param name="afficeStatus"></param>
        /// <returns></returns>
        public int SaveAfficeStatus(dbAfficheStatus afficeStatus)
        {
            lock (locker)
            {
                // Records one status row per CreateTime text. CreateTime is compared as a string,
                // so the same moment written in two formats counts as two values. Returns the
                // existing row's Id when found, else the insert count 1.
                string dtstr = afficeStatus.CreateTime;
                var existing = database.Table<dbAfficheStatus>().Where(p => p.CreateTime == dtstr).FirstOrDefault();
                if (existing != null)
                {
                    return existing.Id;
                }
                else
                {
                    return database.Insert(afficeStatus);
                }
            }
        }

        public List<dbAfficheStatus> GetAfficeStatus()
        {
            lock (locker)
            {
                return database.Table<dbAfficheStatus>().ToList();
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <returns></returns>
        public int ClearAfficeStatus()
        {
            lock (locker)
            {
                // Deletes all status rows, after which SaveAfficeStatus inserts again for any
                // CreateTime.
                return database.DeleteAll<dbAfficheStatus>();
            }
        }
        #endregion

        #region 科室选择 动态权限id
        /// <summary>
        /// 保存用户选择的科室
        /// </summary>
        /// <param name="doctorCode"></param>
        /// <param name="selectDeptCode"></param>
        public int SaveUserSelectDept(string doctorCode, string selectDeptCode)
        {
            lock(locker)
            {
                // Stores one selected dept per doctor: an existing row for doctorCode gets its
                // DeptCode overwritten, otherwise a new row is inserted. Either branch returns 1
                // on success, so the caller cannot tell an update from an insert.
                dbUserOperate userop = database.Table<dbUserOperate>().FirstOrDefault(c => c.DoctorCode == doctorCode);
                if(userop != null)
                {
                    userop.DeptCode = selectDeptCode;
                    return database.Update(userop);
                }
                else
                {
                    dbUserOperate op = new dbUserOperate();
                    op.DeptCode = selectDeptCode;
                    op.DoctorCode = doctorCode;
                    return database.Insert(op);
                }
            }
        }

        /// <summary>
        /// 获取用户选择的科室
        /// </summary>
        public string GetUserSelectDept(string doctorCode)
        {
            lock(locker)
            {
                // Returns the saved DeptCode for doctorCode, or an empty string when the doctor
                // has no row.
                dbUserOperate op = database.Table<dbUserOperate>().FirstOrDefault(c => c.DoctorCode == doctorCode);
                if(op != null)
                {
                    return op.DeptCode;
                }
                return "";
            }
        }
        #endregion
    }    
}
