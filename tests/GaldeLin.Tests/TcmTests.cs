/*
 * Tests the TCM library in two parts. One is SubjectLink, which marks herb and prescription names
 * in text as links of the form <<name@TYPE:IDX>>. The other is the herb and prescription managers
 * loaded from the shipped sample store. LoadTCM opens, loads and closes the store, so every later
 * lookup runs on memory. OpenLink resolves a TYPE:IDX tag back to an item, so the tests can check
 * that each link lands on a record with that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Torvilio.TCMLibrary;
using Xunit;

namespace GaldeLin.Tests
{
    public class TcmTests
    {
        /// <summary>
        /// One tag is a prefix of the other, which lets the tests show that the longer name is
        /// linked whole.
        /// </summary>
        private static readonly List<SubjectXX> aSubjects = new List<SubjectXX>
        {
            new SubjectXX { IDX = 3, Object = "HERB", Tag = "Huang Qi" },
            new SubjectXX { IDX = 5, Object = "PRESCRIBE", Tag = "Huang Qi Jian Zhong Tang" },
        };

        /// <summary>
        /// Uses the same upward folder walk as the business tier tests, and throws if no
        /// GaldeLin/BT folder lies above the test binary.
        /// </summary>
        private static string SampleBT()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "GaldeLin", "BT"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "GaldeLin", "BT");
        }

        private static void LoadTCM(string dir)
        {
            // As MainWindow.LoadTCMdata: the store is closed right after loading.
            BPTcmMgr.OpenBT(dir, "TCM");
            BPTcmMgr.LoadAll(true);
            BPTcmMgr.CloseBT();
        }

        // Opens a link's target as MainWindow.ActionTextAction does, giving its XName.
        private static string OpenLink(string sTag)
        {
            // The part after '@' is TYPE:IDX. Any type other than HERB is looked up as a
            // prescription.
            string[] ss = sTag.Split(':');
            int idx = int.Parse(ss[1]);
            return ss[0] == "HERB" ? BPTCMHerbMgr.Find(idx).XName : BPTCMPrescribeMgr.Find(idx).XName;
        }

        [Fact]
        public void SetLinkXLinksHerbAndPrescriptionLongestFirstAndRoundTrips()
        {
            string text = "Huang Qi Jian Zhong Tang, then Huang Qi 9 g";
            string linked = SubjectLink.SetLinkX(text, aSubjects);

            // The prescription name is linked whole before the herb name inside it can be.
            // RemoveLink strips the brackets and suffix back to the plain text, so linking that
            // text again gives the same result.
            Assert.Equal("<<Huang Qi Jian Zhong Tang@PRESCRIBE:5>>, then <<Huang Qi@HERB:3>> 9 g", linked);
            Assert.Equal(text, SubjectLink.RemoveLink(linked));
            Assert.Equal(linked, SubjectLink.SetLinkX(SubjectLink.RemoveLink(linked), aSubjects));
        }

        [Fact]
        public void SetLinkXLeavesPlainTextAndLinksAsTheyAre()
        {
            Assert.Equal("Ren Shen 9 g", SubjectLink.SetLinkX("Ren Shen 9 g", aSubjects));
            Assert.Equal("Huang Qi", SubjectLink.SetLinkX("Huang Qi", new List<SubjectXX>()));
            // A tag inside an existing link is not linked again.
            string linked = "<<Huang Qi Jian Zhong Tang@PRESCRIBE:5>> and <<Huang Qi@HERB:3>>";
            Assert.Equal(linked, SubjectLink.SetLinkX(linked, aSubjects));
            // RemoveLink of null gives an empty string rather than throwing.
            Assert.Equal("", SubjectLink.RemoveLink(null));
            // A link with an empty TAG, read as ActionText reads it, and an '@' before a tag.
            Assert.Equal("", XStr.GetSubstr("<<Huang Qi@", "@", ">>", true));
            Assert.True(XStr.SplitDBTags("see@ <<Huang Qi@HERB:3>>").ContainsKey("Huang Qi"));
        }

        [Fact]
        public void LoadAllFillsTreesAndSampleLinksOpenTheirItems()
        {
            LoadTCM(SampleBT());

            // The sample's Qi tonics section holds two herbs in stored order, and its only
            // prescription has three ingredients.
            TcmHerbSectionX qi = BPTCMHerbChapterMgr.aTcmHerbChapterXList.SelectMany(c => c.aSectionList).Single(s => s.XName == "Qi tonics");
            Assert.Equal(new[] { "Huang Qi", "Bai Zhu" }, qi.aTcmHerbXList.Select(h => h.XName));
            TcmPrescribeX pres = BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList[0].aSectionList[0].aPrescribeList.Single();
            Assert.Equal(3, pres.aPrescription.Ingredients.Count);

            // Each ingredient and the herb text that names the formula link to the item itself.
            List<string> aLinked = pres.aPrescription.Ingredients.Select(i => i.IngredientX).ToList();
            aLinked.Add(BPTCMHerbMgr.Find(1).aEffect.IndicationsX);
            foreach (string s in aLinked)
            {
                // For each link, the name between '<<' and '@' must equal the XName of the item
                // its tag opens.
                Assert.Equal(XStr.GetSubstr(s, "<<", "@", true), OpenLink(XStr.GetSubstr(s, "@", ">>", true)));
            }
            // Every subject's Tag must be the name of the item its Object and IDX point at.
            Assert.All(BPTCMSubjectMgr.aSubjectXXList, o => Assert.Equal(o.Tag, OpenLink(o.Object + ":" + o.IDX)));
        }

        [Fact]
        public void GetByFilterGivesAllForEmptyAndMatchesByName()
        {
            LoadTCM(SampleBT());

            // An empty filter returns every chapter. A herb name or section name selects the
            // chapter that contains it, and names absent from the sample give an empty list. The
            // herb filter also matches a Chinese name, and the subject filter matches an English
            // name, with results in list order.
            Assert.Equal(2, BPTCMHerbChapterMgr.GetByFilter("").Count);
            Assert.Equal("Exterior-releasing herbs", BPTCMHerbChapterMgr.GetByFilter("Fang Feng").Single().XName);
            Assert.Equal("Tonifying herbs", BPTCMHerbChapterMgr.GetByFilter("Qi tonics").Single().XName);
            Assert.Empty(BPTCMHerbChapterMgr.GetByFilter("Ren Shen"));
            Assert.Single(BPTCMPrescribeChapterMgr.GetByFilter("Jade Windscreen"));
            Assert.Empty(BPTCMPrescribeChapterMgr.GetByFilter("Si Jun Zi Tang"));
            Assert.Equal("Huang Qi", BPTCMHerbMgr.GetByFilter("黃芪").Single().XName);
            Assert.Equal(3, BPTCMHerbMgr.GetByFilter("").Count);
            Assert.Equal(new[] { "Fang Feng", "Yu Ping Feng San" }, BPTCMSubjectMgr.GetByFilter("Feng").Select(o => o.Tag));
            Assert.Equal("Huang Qi", BPTCMSubjectMgr.GetByFilter("Astragalus").Single().Tag);
        }

        [Fact]
        public void SaveAfterCloseWritesAndPlacesTheHerbInItsSection()
        {
            // Works on a copy of the sample TCM folder in a new temp directory, so the saves leave
            // the shipped files as they are.
            string dir = Path.Combine(Path.GetTempPath(), "GaldeLinTCM_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "TCM"));
            foreach (string f in Directory.GetFiles(Path.Combine(SampleBT(), "TCM"))) File.Copy(f, Path.Combine(dir, "TCM", Path.GetFileName(f)));
            LoadTCM(dir);

            TcmHerbX herb = new TcmHerbX { IDX = 0, iGrpIDX = 2, XName = "Ren Shen" };
            // The sample holds three herbs, so IDX 0 gets the next index, 4, written back into the
            // object. The herb joins the first section of the chapter for group 2 at once.
            Assert.Equal(4, BPTCMHerbMgr.Save(herb));
            Assert.Equal(4, herb.IDX);
            Assert.Contains(herb, BPTCMHerbChapterMgr.GetByFilter("Ren Shen").Single().aSectionList[0].aTcmHerbXList);

            // Saving after CloseBT still reached the files: a fresh load finds the herb, and
            // Delete removes it from its chapter as well.
            LoadTCM(dir);
            Assert.Equal("Ren Shen", BPTCMHerbMgr.Find(4).XName);
            Assert.True(BPTCMHerbMgr.Delete(4, true));
            Assert.Empty(BPTCMHerbChapterMgr.GetByFilter("Ren Shen"));
            // Removes the temp copy; it stays behind if an assertion fails first.
            Directory.Delete(dir, true);
        }
    }
}
