/*
 * Checks record classes on their own, without a store: the booking slot and day helpers, the
 * conversion between the patient view and the registration record, and the Copy methods of cure
 * images, videos and roles. Each test builds its objects in memory and compares fields.
 */
using System;
using System.Collections.ObjectModel;
using GaldeLin.CoreVM;
using Xunit;

namespace GaldeLin.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// Sets only the time text, group and availability, the fields the slot helpers read.
        /// </summary>
        private static XBookingTSlot Slot(string t, int grp, bool free)
        {
            return new XBookingTSlot { TSlot = t, GrpID = grp, IsAvailable = free };
        }

        [Fact]
        public void BookingSlotRules()
        {
            var slots = new ObservableCollection<XBookingTSlot> { Slot("09:00", 1, false), Slot("09:15", 4, true), Slot("09:30", 2, true) };
            // GetNextGrpID gives the highest group plus one wherever it sits, so the 4 in the
            // middle gives 5. An empty list gives 1.
            Assert.Equal(5, XBookingTSlot.GetNextGrpID(slots));
            Assert.Equal(1, XBookingTSlot.GetNextGrpID(new ObservableCollection<XBookingTSlot>()));
            // Two of the three slots are free.
            Assert.Equal(2, XBookingTSlot.CountAvailable(slots));
            Assert.Same(slots[1], XBookingTSlot.Find(slots, "09:15"));
            Assert.Null(XBookingTSlot.Find(slots, "10:00"));
            // The object overload of Find matches by time text and returns a position. The 09:30
            // slot is at index 2, and an absent time gives -1 rather than null.
            Assert.Equal(2, XBookingTSlot.Find(slots, (object)Slot("09:30", 0, false)));
            Assert.Equal(-1, XBookingTSlot.Find(slots, (object)Slot("11:00", 0, false)));
        }

        [Fact]
        public void FindByDayMatchesToTheTick()
        {
            var day = new XBookingDay { IDX = 3, XDate = new DateTime(2026, 12, 14) };
            var days = new ObservableCollection<XBookingDay> { day };
            Assert.Same(day, XBookingDay.FindByDay(days, new DateTime(2026, 12, 14)));
            // FindByDay compares the whole DateTime, so a date carrying a time of day misses the
            // day stored at midnight.
            Assert.Null(XBookingDay.FindByDay(days, new DateTime(2026, 12, 14, 9, 0, 0)));
        }

        [Fact]
        public void PatientConvertsToRegistrationAndBack()
        {
            var p = new XMDPatient { IDX = 7, ID = 1001, Name = "Wang Li Hua", Sex = "Female", BirthDay = "01/02/1980", Age = 46 };
            // The full name is split on spaces into first, middle and last parts and joined back
            // with single spaces. IDX, ID and the birth date pass across unchanged in both
            // directions.
            XMDPatientNew n = XMDPatient.ToXMDPatientNew(p);
            Assert.Equal(7, n.IDX);
            Assert.Equal(1001, n.ID);
            Assert.Equal("Wang", n.FirstName);
            Assert.Equal("Li", n.MiddleName);
            Assert.Equal("Hua", n.LastName);
            Assert.Equal("01/02/1980", n.BirthDate);
            XMDPatient back = XMDPatient.FromXMDPatientNew(n);
            Assert.Equal("Wang Li Hua", back.Name);
            Assert.Equal(1001, back.ID);
            Assert.Equal(7, back.IDX);
            // A patient with no name still converts, with every name part empty.
            XMDPatientNew nameless = XMDPatient.ToXMDPatientNewList(new ObservableCollection<XMDPatient> { new XMDPatient { ID = 1002 } })![0];
            Assert.Equal("", nameless.FullName);
            Assert.Equal("", nameless.LastName);
        }

        [Fact]
        public void CureImageAndVideoCopyKeepTheirData()
        {
            var day = new DateTime(2026, 12, 14);
            var img = new XMDCureImage { IDX = 4, CureIDX = 8, PatientID = 1001, VisitDate = day, State = "Stable", Note = "tongue", ImageFile = "t.jpg", sType = "jpg", XName = "Tongue" };
            // Copy's second argument keeps the IDX: true copies 4, while the video copied with
            // false gets 0. Every other field comes across either way.
            XMDCureImage ci = XMDCureImage.Copy(img, true, false);
            Assert.Equal(new object[] { 4, 8, 1001, day, "Stable", "tongue", "t.jpg", "jpg", "Tongue" },
                new object[] { ci.IDX, ci.CureIDX, ci.PatientID, ci.VisitDate!.Value, ci.State, ci.Note, ci.ImageFile, ci.sType, ci.XName });
            var vid = new XMDCureVideo { IDX = 5, CureIDX = 8, PatientID = 1001, VisitDate = day, State = "Worse", Note = "gait", VideoFile = "g.mp4", sType = "mp4", XName = "Gait" };
            XMDCureVideo cv = XMDCureVideo.Copy(vid, false, false);
            Assert.Equal(new object[] { 0, 8, 1001, day, "Worse", "gait", "g.mp4", "mp4", "Gait" },
                new object[] { cv.IDX, cv.CureIDX, cv.PatientID, cv.VisitDate!.Value, cv.State, cv.Note, cv.VideoFile, cv.sType, cv.XName });
        }

        [Fact]
        public void RoleCopyTakesUsersOnlyWithChild()
        {
            var r = new XMDRole { IDX = 2, Name = "Doctor", WritePrivilege = 5 };
            r.aMDUser.Add(new XMDUser { IDX = 9, UserID = "lin", XParent_IDX = 2 });
            // The third argument copies the role's users as new objects; without it the copy's
            // user list is empty. With the second argument false the IDX becomes 0, yet the name
            // is still copied.
            XMDRole deep = XMDRole.Copy(r, true, true);
            Assert.Equal(2, deep.IDX);
            Assert.Equal(5, deep.WritePrivilege);
            Assert.Single(deep.aMDUser);
            Assert.NotSame(r.aMDUser[0], deep.aMDUser[0]);
            Assert.Equal("lin", deep.aMDUser[0].UserID);
            XMDRole flat = XMDRole.Copy(r, false, false);
            Assert.Equal(0, flat.IDX);
            Assert.Empty(flat.aMDUser);
            Assert.Equal("Doctor", flat.GetName());
        }
    }
}
