/*
 * Exercises the patient-management business tier against a throwaway store. Each test opens a new
 * temp directory through OpenFresh and saves records through the static managers. It then checks
 * the managers' lists and lookups, and what a reopen with OpenBT plus LoadAll reads back. The
 * managers keep static state, so every test reopens and reloads instead of relying on what an
 * earlier test left. Two tests read the shipped seed store, found by walking up from the test
 * binary's folder. Two others drive the text log and the access log directly.
 */
using System;
using System.IO;
using System.Linq;
using GaldeLin.CoreBT;
using GaldeLin.CoreBT.XLog;
using PatientMgmt.BusinessTier;
using GaldeLin.CoreVM;
using Xunit;

namespace GaldeLin.Tests
{
    public class CoreBTTests
    {
        /// <summary>
        /// Builds a unique directory under the temp folder from a GUID, so no test sees another
        /// run's files. OpenBT points the managers at it, and LoadAll(true) reloads them. The
        /// assertions that follow rely on every list starting empty after this. The directory is
        /// not deleted afterwards.
        /// </summary>
        private static string OpenFresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GaldeLinBT_" + Guid.NewGuid().ToString("N"));
            BPAppMgr.OpenBT(dir, "ChineseMD");
            BPAppMgr.LoadAll(true);
            return dir;
        }

        /// <summary>
        /// IDX -1 marks a record not yet stored, so Save assigns it the next index. Name, sex and
        /// age are the fields the FindByFilter test narrows on.
        /// </summary>
        private static XMDPatientNew Patient(int id, string name, string sex, int age)
        {
            return new XMDPatientNew { IDX = -1, ID = id, FullName = name, Sex = sex, Age = age };
        }

        /// <summary>
        /// Indexes are handed out from 1 in save order and written back into the saved object. A
        /// Copy that keeps IDX 1 replaces the stored row: the count stays at 2 and Find(1) returns
        /// the copy, not the original. Lookups by index 0 or by an empty name give "" and 0.
        /// </summary>
        [Fact]
        public void SaveGivesNewIdxAndReplacesByIdx()
        {
            OpenFresh();
            var a = new XMDDoctor { Name = "Lin" };
            var b = new XMDDoctor { Name = "Wang" };
            Assert.Equal(1, BPXMDDoctorMgr.Save(a));
            Assert.Equal(2, BPXMDDoctorMgr.Save(b));
            Assert.Equal(1, a.IDX);
            Assert.Same(b, BPXMDDoctorMgr.Find(2));

            var edit = XMDDoctor.Copy(a, true, false);
            edit.Name = "Lin Hua";
            Assert.Equal(1, BPXMDDoctorMgr.Save(edit));
            Assert.Equal(2, BPXMDDoctorMgr.aXMDDoctorList.Count);
            Assert.Same(edit, BPXMDDoctorMgr.Find(1));
            Assert.Equal("Lin Hua", BPXMDDoctorMgr.GetDoctorName(1));
            Assert.Equal(2, BPXMDDoctorMgr.GetDoctorIDX("Wang"));
            Assert.Equal("", BPXMDDoctorMgr.GetDoctorName(0));
            Assert.Equal(0, BPXMDDoctorMgr.GetDoctorIDX(""));

            // A blank row a grid already put in the list is stored once, not added again.
            var blank = new XMDDoctor();
            BPXMDDoctorMgr.aXMDDoctorList.Add(blank);
            // Two doctors are already stored, so the blank row gets index 3 while the count stays
            // at 3.
            Assert.Equal(3, BPXMDDoctorMgr.Save(blank));
            Assert.Equal(3, BPXMDDoctorMgr.aXMDDoctorList.Count);
        }

        /// <summary>
        /// Saves one record of four kinds and calls CloseBT twice, showing a second close does no
        /// harm. It then reopens the same directory and loads twice: the double LoadAll must not
        /// duplicate rows. The cure list object itself must survive the reload, so anything holding
        /// that reference sees the reloaded rows.
        /// </summary>
        [Fact]
        public void RecordsSurviveReopenWithoutDuplicates()
        {
            string dir = OpenFresh();
            var list = BPXMDCureMgr.aXMDCureList;
            BPXMDCureMgr.Save(new XMDCure { ID = 1001, MainApply = "cough" });
            BPXLocationMgr.Save(new XLocation { Name = "Main" });
            BPXMDPatientNewMgr.Save(Patient(1001, "Li Ming", "M", 40));
            XQueryFilterMgr.Save(new XQueryFilter { QName = "QQ_1", QType = "MDCure", QString = "|Li|" });
            BPAppMgr.CloseBT();
            BPAppMgr.CloseBT();

            BPAppMgr.OpenBT(dir, "ChineseMD");
            BPAppMgr.LoadAll(true);
            BPAppMgr.LoadAll(true);
            Assert.Same(list, BPXMDCureMgr.aXMDCureList);
            Assert.Equal("cough", Assert.Single(BPXMDCureMgr.aXMDCureList).MainApply);
            Assert.Equal("Main", BPXLocationMgr.GetName(1));
            // The patient saved through BPXMDPatientNewMgr appears exactly once in
            // BPXMDPatientMgr's list after the reload.
            Assert.Single(BPXMDPatientMgr.aXMDPatientList);
            // Filters are grouped by QType. A type with no saved filter gives an empty list rather
            // than null.
            Assert.Equal("QQ_1", Assert.Single(XQueryFilterMgr.ListByType("MDCure")).QName);
            Assert.Empty(XQueryFilterMgr.ListByType("MDPatient"));

            // ClearAll empties the in-memory lists; this test does not reopen afterwards, so the
            // files are not checked here.
            BPAppMgr.ClearAll();
            Assert.Empty(BPXMDCureMgr.aXMDCureList);
            Assert.Empty(BPXMDPatientMgr.aXMDPatientList);
        }

        [Fact]
        public void ShownRecordAddedAsNewKeepsItsStoredRow()
        {
            string dir = OpenFresh();
            var loc = new XLocation { Name = "Main" };
            BPXLocationMgr.Save(loc);
            // As UCXLocation's Add does with the shown (listed) record after the form is edited.
            loc.Name = "Branch";
            // With IDX set to -1, Save adds this already-stored instance as a new record with
            // index 2.
            loc.IDX = -1;
            Assert.Equal(2, BPXLocationMgr.Save(loc));
            Assert.Same(loc, BPXLocationMgr.Find(2));
            // The list keeps the stored original in its place, as the file does.
            Assert.Equal(new[] { "1:Main", "2:Branch" }, BPXLocationMgr.aXLocationList.Select(a => a.IDX + ":" + a.Name));

            // Reopening without a CloseBT first reads the same two rows back from the file.
            BPAppMgr.OpenBT(dir, "ChineseMD");
            BPAppMgr.LoadAll(true);
            Assert.Equal(new[] { "1:Main", "2:Branch" }, BPXLocationMgr.aXLocationList.Select(a => a.IDX + ":" + a.Name));
        }

        /// <summary>
        /// FindByCureIDX returns a fresh list on each call, so clearing the returned list leaves
        /// the manager's records untouched. Delete returns true once and false for an index already
        /// gone. After a reopen the deleted image stays gone, while the other cure's image remains.
        /// </summary>
        [Fact]
        public void DeleteRemovesFromListAndStore()
        {
            string dir = OpenFresh();
            var img = new XMDCureImage { CureIDX = 5, ImageFile = "a.jpg" };
            BPXMDCureImageMgr.Save(img);
            BPXMDCureImageMgr.Save(new XMDCureImage { CureIDX = 6, ImageFile = "b.jpg" });
            var found = BPXMDCureImageMgr.FindByCureIDX(5);
            Assert.Same(img, Assert.Single(found));
            found.Clear();
            Assert.Single(BPXMDCureImageMgr.FindByCureIDX(5));

            Assert.True(BPXMDCureImageMgr.Delete(img.IDX, true));
            Assert.False(BPXMDCureImageMgr.Delete(img.IDX, true));
            BPAppMgr.OpenBT(dir, "ChineseMD");
            BPAppMgr.LoadAll(true);
            Assert.Empty(BPXMDCureImageMgr.FindByCureIDX(5));
            Assert.Single(BPXMDCureImageMgr.FindByCureIDX(6));
        }

        [Fact]
        public void FindByFilterSkipsCriteriaThatAreOff()
        {
            OpenFresh();
            BPXMDPatientNewMgr.Save(Patient(1001, "Li Ming", "M", 40));
            BPXMDPatientNewMgr.Save(Patient(1002, "Wang Li", "F", 25));
            var old = Patient(1003, "Zhao Yun", "M", 70);
            old.XCurrent = 0;
            BPXMDPatientNewMgr.Save(old);

            // With name, sex, ages and the sixth argument off and the last argument 1, only the
            // two patients whose XCurrent was left unchanged are found. The one set to 0 is left
            // out.
            Assert.Equal(2, BPXMDPatientNewMgr.FindByFilter(-1, "", "", -1, -1, -1, 1).Count);
            // Zeros for the two ages and the sixth argument, plus -1 last, give all three
            // patients, ages 40, 25 and 70. So these values also leave their criteria off.
            Assert.Equal(3, BPXMDPatientNewMgr.FindByFilter(-1, "", "", 0, 0, 0, -1).Count);
            // The name part matches inside the full name, and both current patients contain it.
            Assert.Equal(2, BPXMDPatientNewMgr.FindByFilter(-1, "Li", "", -1, -1, -1, 1).Count);
            // Adding sex F and ages 20 to 30 narrows the result to the one patient aged 25.
            Assert.Equal(1002, Assert.Single(BPXMDPatientNewMgr.FindByFilter(-1, "Li", "F", 20, 30, -1, 1)).ID);
            Assert.Equal(1002, Assert.Single(BPXMDPatientMgr.FindByFilter(-1, "", "", -1, -1, 2, 1)).ID);
            // A minimum age of 41 excludes the 40-year-old picked by ID, so nothing is found.
            Assert.Empty(BPXMDPatientNewMgr.FindByFilter(1001, "", "", 41, -1, -1, 1));

            // Cures are looked up by patient ID with two optional date bounds passed as strings;
            // an empty string drops a bound. With both empty, both of that patient's visits are
            // found, and each single bound below leaves one of them.
            BPXMDCureMgr.Save(new XMDCure { ID = 1001, VisitDate = new DateTime(2026, 3, 1, 10, 0, 0) });
            BPXMDCureMgr.Save(new XMDCure { ID = 1001, VisitDate = new DateTime(2026, 3, 5, 10, 0, 0) });
            BPXMDCureMgr.Save(new XMDCure { ID = 1002, VisitDate = new DateTime(2026, 3, 5, 10, 0, 0) });
            Assert.Equal(2, BPXMDCureMgr.FindByID(1001, "", "").Count);
            Assert.Single(BPXMDCureMgr.FindByID(1001, "", new DateTime(2026, 3, 1).ToString()));
            Assert.Single(BPXMDCureMgr.FindByID(1001, new DateTime(2026, 3, 2).ToString(), ""));
            Assert.Equal(2, BPXMDCureMgr.FindByPatientID(1001).Count);
        }

        /// <summary>
        /// BPXMDPatientMgr presents registrations as XMDPatient records under the same index.
        /// Saving a view record back stores the new phone but keeps the city and user index held
        /// only by the registration. A view record with IDX -1 creates a registration, and deleting
        /// that registration removes the view record too.
        /// </summary>
        [Fact]
        public void PatientViewFindsRegisteredPatientAndSavesBack()
        {
            OpenFresh();
            var reg = Patient(1001, "Li Ming", "M", 40);
            reg.City = "Taipei";
            reg.UserIDX = 3;
            int idx = BPXMDPatientNewMgr.Save(reg);

            XMDPatient p = BPXMDPatientMgr.Find(idx);
            Assert.Equal("Li Ming", p.Name);
            Assert.Same(p, BPXMDPatientMgr.FindByID(1001));
            Assert.Null(BPXMDPatientMgr.FindByID(9999));

            p.Phone = "555";
            Assert.Equal(idx, BPXMDPatientMgr.Save(p));
            XMDPatientNew back = BPXMDPatientNewMgr.Find(idx);
            Assert.Equal("555", back.Phone);
            Assert.Equal("Taipei", back.City);
            Assert.Equal(3, back.UserIDX);
            Assert.Single(BPXMDPatientMgr.aXMDPatientList);

            var q = new XMDPatient { IDX = -1, ID = 1002, Name = "Wang Li" };
            int idx2 = BPXMDPatientMgr.Save(q);
            Assert.Equal(idx2, q.IDX);
            Assert.Equal("Wang Li", BPXMDPatientNewMgr.Find(idx2).FullName);
            Assert.True(BPXMDPatientNewMgr.Delete(idx2, true));
            Assert.Null(BPXMDPatientMgr.Find(idx2));
        }

        /// <summary>
        /// MakeProviderXMDAppointment builds a doctor's calendar and stores it with a positive
        /// index. A second call returns the same object without adding days. The calendar holds
        /// days from today to at least a week ahead, each day with its own IDX. Each day starts
        /// with every slot free, with no group, patient or location, and the first two slots are 15
        /// minutes apart.
        /// </summary>
        [Fact]
        public void ProviderCalendarHasFreeQuarterHourSlotsAndIsStable()
        {
            OpenFresh();
            var dr = new XMDDoctor { Name = "Lin" };
            BPXMDDoctorMgr.Save(dr);

            XMDBooking b = BPXMDBookingMgr.MakeProviderXMDAppointment(dr.IDX);
            Assert.Equal("Lin", b.ProviderName);
            Assert.True(b.IDX > 0);
            XBookingDay today = XBookingDay.FindByDay(b.aXBookingDays, DateTime.Today);
            Assert.NotNull(XBookingDay.FindByDay(b.aXBookingDays, DateTime.Today.AddDays(7)));
            Assert.Equal(b.aXBookingDays.Count, b.aXBookingDays.Select(d => d.IDX).Distinct().Count());
            var slots = today.aXBookingList;
            Assert.Equal(slots.Count, XBookingTSlot.CountAvailable(slots));
            Assert.All(slots, s => Assert.True(s.GrpID == -1 && s.PatientIDX == -1 && s.LocationIDX == -1));
            Assert.Equal(TimeSpan.FromMinutes(15), TimeSpan.Parse(slots[1].TSlot) - TimeSpan.Parse(slots[0].TSlot));

            int days = b.aXBookingDays.Count;
            Assert.Same(b, BPXMDBookingMgr.MakeProviderXMDAppointment(dr.IDX));
            Assert.Equal(days, b.aXBookingDays.Count);
            Assert.Single(BPXMDBookingMgr.aXMDBookingList);

            // A paged-to date past today + 7 gets its day the same way, saved with the calendar.
            DateTime later = DateTime.Today.AddDays(30);
            // MakeProviderDay adds a missing day once: a second call returns the same day, and the
            // count grows by one only.
            XBookingDay paged = BPXMDBookingMgr.MakeProviderDay(b, later);
            Assert.Same(paged, BPXMDBookingMgr.MakeProviderDay(b, later));
            Assert.Equal(days + 1, b.aXBookingDays.Count);
            Assert.Equal(b.aXBookingDays.Count, b.aXBookingDays.Select(d => d.IDX).Distinct().Count());
            // Save followed by LoadAll(true) brings the paged day back with the same slot times,
            // all still free.
            BPXMDBookingMgr.Save(b);
            BPXMDBookingMgr.LoadAll(true);
            var back = XBookingDay.FindByDay(BPXMDBookingMgr.aXMDBookingList.Single().aXBookingDays, later).aXBookingList;
            Assert.Equal(slots.Count, XBookingTSlot.CountAvailable(back));
            Assert.Equal(slots.Select(s => s.TSlot), back.Select(s => s.TSlot));
        }

        /// <summary>
        /// Books the first two of today's slots as group 1, then edits them through an
        /// XMDAppointment pointing at the calendar, the day and the group. BPXMDAppointmentMgr.Save
        /// writes the type, reason and note into the matching booking slots. Its own list stays
        /// empty even after two saves, and the third slot, outside the group, keeps a null SchType.
        /// </summary>
        [Fact]
        public void AppointmentUpdateReachesItsBookingSlots()
        {
            OpenFresh();
            var dr = new XMDDoctor { Name = "Lin" };
            BPXMDDoctorMgr.Save(dr);
            XMDBooking b = BPXMDBookingMgr.MakeProviderXMDAppointment(dr.IDX);
            XBookingDay day = XBookingDay.FindByDay(b.aXBookingDays, DateTime.Today);
            for (int i = 0; i < 2; i++)
            {
                XBookingTSlot s = day.aXBookingList[i];
                // The shared GrpID 1 is what the appointment's timeSlotGrpIDX matches to reach
                // both slots.
                s.GrpID = 1; s.IsAvailable = false; s.PatientIDX = 1; s.SchType = "New"; s.Reason = "cough";
            }
            BPXMDBookingMgr.Save(b);

            // As the Appointments page lists it, then edits and updates it twice.
            var a = new XMDAppointment { ProviderIDX = dr.IDX, apptIDX = b.IDX, bookDayIDX = day.IDX, timeSlotGrpIDX = 1 };
            a.SchType = "Follow-up"; a.Reason = "fever"; a.Note = "bring x-ray";
            BPXMDAppointmentMgr.Save(a);
            BPXMDAppointmentMgr.Save(a);
            Assert.Empty(BPXMDAppointmentMgr.aXMDAppointmentList);

            // Reloading from the store shows the edit reached the saved calendar, not just the
            // objects in memory.
            BPXMDBookingMgr.LoadAll(true);
            var slots = XBookingDay.FindByDay(BPXMDBookingMgr.aXMDBookingList.Single().aXBookingDays, DateTime.Today).aXBookingList;
            Assert.All(slots.Take(2), s => Assert.Equal(("Follow-up", "fever", "bring x-ray"), (s.SchType, s.Reason, s.Note)));
            Assert.Null(slots[2].SchType);
        }

        [Fact]
        public void SeedStoreLetsTheSeededUserIn()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "GaldeLin", "BT"))) dir = Path.GetDirectoryName(dir);
            // Users and roles are loaded and the store closed at once; the lists stay in memory
            // for the checks below.
            BPAppMgr.OpenBT(Path.Combine(dir, "GaldeLin", "BT"), "ChineseMD");
            BPXMDUserMgr.LoadAll(true);
            BPXMDRoleMgr.LoadAll(true);
            BPAppMgr.CloseBT();

            // As Login.BPValidateUser matches: the ID in any case, then the password.
            XMDUser u = BPXMDUserMgr.aXMDUserList.Single(x => x.UserID.ToUpper() == "ADMIN".ToUpper() && BPXMDUserMgr.CheckPassword(x, "admin"));
            // The seeded user must also appear in the user list of the role its XParent_IDX names.
            Assert.Contains(u, BPXMDRoleMgr.Find(u.XParent_IDX).aMDUser);

            // A password saved from a form is stored hashed; a box still holding the hash keeps it.
            OpenFresh();
            // PasswordFromBox turns typed text into the stored form, and the saved value does not
            // contain the typed text. CheckPassword accepts the right text and rejects another.
            // Passing the stored value back through PasswordFromBox returns it unchanged, so
            // re-saving an unedited form keeps the same stored password.
            BPXMDUserMgr.Save(new XMDUser { UserID = "lin", Password = BPXMDUserMgr.PasswordFromBox("tcm-2026") });
            BPXMDUserMgr.LoadAll(true);
            XMDUser lin = BPXMDUserMgr.aXMDUserList.Single();
            Assert.DoesNotContain("tcm-2026", lin.Password);
            Assert.True(BPXMDUserMgr.CheckPassword(lin, "tcm-2026"));
            Assert.False(BPXMDUserMgr.CheckPassword(lin, "tcm-2027"));
            Assert.Equal(lin.Password, BPXMDUserMgr.PasswordFromBox(lin.Password));
        }

        /// <summary>
        /// Write before Open and after Close adds nothing. Opening the same file again appends, so
        /// the two sessions give exactly two lines, each ending with a space and its message.
        /// </summary>
        [Fact]
        public void LogWritesOnlyWhileOpen()
        {
            string file = Path.Combine(Path.GetTempPath(), "GaldeLinLog_" + Guid.NewGuid().ToString("N") + ".log");
            XLogMgr.Close();
            XLogMgr.Write("before open");
            XLogMgr.Open(file);
            XLogMgr.Write("one");
            XLogMgr.Close();
            XLogMgr.Open(file);
            XLogMgr.Write("two");
            XLogMgr.Close();
            XLogMgr.Write("after close");
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" one", lines[0]);
            Assert.EndsWith(" two", lines[1]);
        }

        /// <summary>
        /// Rows written by WriteLog get LogIDs 1, 2 and 3 in write order. FindLog matches the user
        /// name ignoring case, returns the newest first and stops at the given count. Here "admin"
        /// finds rows 3 and 1, and a limit of 1 keeps only one.
        /// </summary>
        [Fact]
        public void AccessLogRowsAreFoundByUserNewestFirst()
        {
            OpenFresh();
            Assert.Empty(XLogMgr.FindLog("admin", 1000));
            XLogMgr.WriteLog("admin", "MainPage|host|Login: admin Role:Admin");
            XLogMgr.WriteLog("lin", "MDPatientPage|host|Starting");
            // A login typed in another case logs under that case.
            XLogMgr.WriteLog("Admin", "MDTreatmentPage|host|Starting");
            var rows = XLogMgr.FindLog("admin", 1000);
            Assert.Equal(new[] { 3, 1 }, rows.Select(x => x.LogID));
            Assert.Equal("MDTreatmentPage|host|Starting", rows[0].Message);
            Assert.Single(XLogMgr.FindLog("admin", 1));
            Assert.Empty(XLogMgr.FindLog("nobody", 1000));
        }
    }
}
