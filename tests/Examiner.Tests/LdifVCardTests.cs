/*
 * Tests for the LDIF reader and the vCard writer, built through their factories, and for
 * Program.Export going from an LDIF file to .vcf files. Reader tests subscribe to the contact and
 * list events, call Scan with the file path, and collect items in the order they are raised.
 * Writer tests add one item to a writer aimed at the test folder and split the saved file on CRLF
 * for line checks. The assembly-level attribute below stops test classes running in parallel,
 * because other tests change static settings and culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrinoVex.Read.LDIF;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.VcardWriter;
using TORTEZA.Writer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Examiner.Tests
{
    /// <summary>
    /// The LDIF reader and the vCard writer, through their factories and the Examiner's export.
    /// </summary>
    public class LdifVCardTests : IDisposable
    {
        // Thunderbird's export: a person, a person with a birthday without a year, two blank lines, a group.
        private const string Thunderbird =
            "dn: cn=John Smith,mail=john@example.com\nobjectclass: top\nobjectclass: person\ngivenName: John\nsn: Smith\ncn: John Smith\n" +
            "mail: john@example.com\ntelephoneNumber: 555 0100\nhomePhone: 555 0101\nmobile: 555 0102\no: Acme\nou: R&D\ntitle: Engineer\n" +
            "mozillaHomeStreet: 1 Main St\nmozillaHomeLocalityName: Springfield\nmozillaHomePostalCode: 90210\nbirthyear: 1980\nbirthmonth: 04\nbirthday: 15\ndescription: Likes tea\n\n" +
            "dn: cn=Zoe Muller,mail=zoe@example.com\nobjectclass: person\ngivenName: Zoe\nsn: Muller\ncn: Zoe Muller\nmail: zoe@example.com\n" +
            "birthmonth: 12\nbirthday: 24\n\n\n" +
            "dn: cn=Team\nobjectclass: groupOfNames\ncn: Team\nmember: cn=John Smith,mail=john@example.com\nmember: cn=Zoe Muller,mail=zoe@example.com\n";

        /// <summary>
        /// A unique folder per test instance; Dispose deletes it with everything written during the
        /// test.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "examiner-tests-" + Guid.NewGuid().ToString("N"));

        public LdifVCardTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        private string WriteSource(string p_strName, string p_strText)
        {
            string strPath = Path.Combine(m_strDir, p_strName);
            File.WriteAllText(strPath, p_strText);
            return strPath;
        }

        /// <summary>
        /// The handlers are kept in locals so the same delegate instances can be detached after the
        /// scan, leaving the reader with no links to the list.
        /// </summary>
        private static List<GenericMessageItem> Scan(IReader2 p_objReader, string p_strPath)
        {
            List<GenericMessageItem> objItems = new List<GenericMessageItem>();
            ContactFound objContact = c => objItems.Add(c);
            DistributionListFound objList = d => objItems.Add(d);
            p_objReader.eventContactFound += objContact;
            p_objReader.eventDistListFound += objList;
            // The path is passed twice, once at creation and once here through GetParams, because
            // Scan reads the file named in its parameters.
            p_objReader.Scan(new ScanParams { m_objGetParams = new GetParams { m_NamesFilePath = p_strPath } });
            p_objReader.eventContactFound -= objContact;
            p_objReader.eventDistListFound -= objList;
            return objItems;
        }

        private List<GenericMessageItem> ScanThunderbird()
        {
            string strPath = WriteSource("book.ldif", Thunderbird);
            // This helper also sets a destination path; the other reader tests give only the
            // source.
            IReader2 objReader = new LDIFContactFactory().CreateInstance(new CreateParam { m_strSourcePath = strPath, m_strDestinationPath = m_strDir }, Program.LDIFReaderKey);
            return Scan(objReader, strPath);
        }

        [Fact]
        public void ScanGivesContactsAndListsWithTheirFields()
        {
            List<GenericMessageItem> objItems = ScanThunderbird();

            // Single fails if the name is missing or appears twice, which also checks that the
            // record was not split or duplicated.
            ContactItem objJohn = objItems.OfType<ContactItem>().Single(c => c.FullName == "John Smith");
            Assert.Equal("John", objJohn.FirstName);
            Assert.Equal("Smith", objJohn.LastName);
            Assert.Equal("john@example.com", objJohn.Email1Address);
            // Of the three phone attributes, only homePhone is checked; it is expected in
            // HomeTelephoneNumber.
            Assert.Equal("555 0101", objJohn.HomeTelephoneNumber);
            Assert.Equal("Acme", objJohn.CompanyName);
            Assert.Equal("R&D", objJohn.Department);
            Assert.Equal("Likes tea", objJohn.Notes);
            // birthyear 1980, birthmonth 04 and birthday 15 are combined into one date, 15 April
            // 1980.
            Assert.Equal(new DateTime(1980, 4, 15), objJohn.Birthday);
            Assert.Equal(IPMClassType.CONTACT, objJohn.m_objIPMClassType);

            // The group record must become the only distribution list, not a contact.
            DistListItem objTeam = objItems.OfType<DistListItem>().Single();
            Assert.Equal("Team", objTeam.DLName);
            // Each member's name and email are expected from its member line, in source order.
            Assert.Equal(new[] { "John Smith/john@example.com", "Zoe Muller/zoe@example.com" },
                objTeam.Members.Cast<DistListEntry>().Select(m => m.Name + "/" + m.EmailID));
        }

        [Fact]
        public void PartialBirthdayKeepsTheContactsFieldsAndSetsNoBirthday()
        {
            ContactItem objZoe = ScanThunderbird().OfType<ContactItem>().Single(c => c.FullName == "Zoe Muller");
            Assert.Equal("Zoe", objZoe.FirstName);
            Assert.Equal("zoe@example.com", objZoe.Email1Address);
            // A month and day without a year give no birthday: the date stays DateTime.MinValue
            // while the other fields are still filled.
            Assert.Equal(DateTime.MinValue, objZoe.Birthday);
        }

        [Fact]
        public void RecordsAfterTwoBlankLinesAreRead()
        {
            // The group comes after two blank lines; reading it shows that an extra blank line
            // does not end the scan.
            Assert.Single(ScanThunderbird().OfType<DistListItem>());
        }

        [Fact]
        public void FoldedLinesAreJoinedBeforeTheValueIsRead()
        {
            // Continuation lines start with one space, which is removed. "over" plus "  two" keeps
            // a single space, giving "over two". The base64 cn:: value is also folded, so it has
            // to be joined before it is decoded.
            string strPath = WriteSource("folded.ldif",
                "dn: cn=Folded Person\nobjectclass: person\ncn:: Rm9sZGVk\n IFBlcnNvbg==\n" +
                "description: a very long description that the exporter folded over\n  two lines\ntitle: Call back at\n  10:30 tomorrow\nmail: f@example.com\n");
            IReader2 objReader = new LDIFContactFactory().CreateInstance(new CreateParam { m_strSourcePath = strPath }, Program.LDIFReaderKey);

            ContactItem objContact = Scan(objReader, strPath).OfType<ContactItem>().Single();
            Assert.Equal("Folded Person", objContact.FullName);
            Assert.Equal("a very long description that the exporter folded over two lines", objContact.Notes);
            Assert.Equal("Call back at 10:30 tomorrow", objContact.Title);
            Assert.Equal("f@example.com", objContact.Email1Address);
        }

        [Fact]
        public void LdfFileGivesItsContactsAndUsers()
        {
            // An .ldf file with a changetype line. The contact and user records are expected as
            // contacts in file order, and the organizational unit record is expected to give
            // nothing.
            string strPath = WriteSource("ad.ldf",
                "dn: CN=Alice Admin,OU=Staff,DC=corp\nchangetype: add\nobjectClass: contact\ncn: Alice Admin\nmail: alice@corp.example\n\n" +
                "dn: CN=Bob,OU=Staff,DC=corp\nobjectClass: user\ncn: Bob\n\ndn: CN=Staff,DC=corp\nobjectClass: organizationalUnit\nou: Staff\n");
            IReader2 objReader = new LDIFContactFactory().CreateInstance(new CreateParam { m_strSourcePath = strPath }, Program.LDIFReaderKey);

            Assert.Equal(new[] { "Alice Admin", "Bob" }, Scan(objReader, strPath).OfType<ContactItem>().Select(c => c.FullName));
        }

        [Fact]
        public void IReaderOverloadsGiveAReaderThatScans()
        {
            string strPath = WriteSource("book.ldif", Thunderbird);
            LDIFContactFactory objFactory = new LDIFContactFactory();
            // Both older IReader overloads must return an object that can be cast to IReader2 and
            // scanned.
            IReader objByParams = objFactory.CreateInstance(new DeSerialiseParams { m_strSourcePath = strPath }, Program.LDIFReaderKey);
            IReader objByPaths = objFactory.CreateInstance(strPath, m_strDir, Program.LDIFReaderKey);

            // Three items: two person contacts and one group.
            Assert.Equal(3, Scan((IReader2)objByParams, strPath).Count);
            Assert.Equal(3, Scan((IReader2)objByPaths, strPath).Count);
        }

        [Fact]
        public void TwoOpenReadersEachGiveOnlyTheirOwnFilesContacts()
        {
            LDIFContactFactory objFactory = new LDIFContactFactory();
            string strFirst = WriteSource("first.ldif", "dn: cn=Ann\nobjectclass: person\ncn: Ann\n");
            string strSecond = WriteSource("second.ldif", "dn: cn=Ben\nobjectclass: person\ncn: Ben\n");
            // Both readers exist before either scans, so any state they shared would show up here.
            IReader2 objFirst = objFactory.CreateInstance(new CreateParam { m_strSourcePath = strFirst }, Program.LDIFReaderKey);
            IReader2 objSecond = objFactory.CreateInstance(new CreateParam { m_strSourcePath = strSecond }, Program.LDIFReaderKey);
            List<string> objFirstNames = new List<string>();
            // This handler is never detached, so if the second scan raised events on the first
            // reader, another name would be added.
            objFirst.eventContactFound += c => objFirstNames.Add(c.FullName);

            objFirst.Scan(new ScanParams { m_objGetParams = new GetParams { m_NamesFilePath = strFirst } });
            Assert.Equal("Ben", Scan(objSecond, strSecond).OfType<ContactItem>().Single().FullName);

            // Only the first file's contact reached the first reader's handler, even after the
            // second reader scanned.
            Assert.Equal(new[] { "Ann" }, objFirstNames);
        }

        [Fact]
        public void ScanThatFailsPartwayIsNotReportedAsDone()
        {
            // The middle record's objectclass:: value contains '#', which is not a base64
            // character, so decoding fails partway through the file.
            string strPath = WriteSource("bad.ldif", "dn: cn=Ann\nobjectclass: person\ncn: Ann\n\ndn: cn=Ben\nobjectclass:: ###\ncn: Ben\n\ndn: cn=Cy\nobjectclass: person\ncn: Cy\n");
            IReader2 objReader = new LDIFContactFactory().CreateInstance(new CreateParam { m_strSourcePath = strPath }, Program.LDIFReaderKey);

            // Scan must return false when one record fails, even though records before it were
            // read.
            Assert.False(objReader.Scan(new ScanParams { m_objGetParams = new GetParams { m_NamesFilePath = strPath } }));
        }

        [Fact]
        public void LDIFContactsFromATextReaderHoldTheRecord()
        {
            // LDIFContacts is expected to read its record directly from a TextReader, taking
            // CommonName from cn and Email from mail.
            LDIFContacts objContact = new LDIFContacts(new StringReader("dn: cn=John Smith\ncn: John Smith\nsn: Smith\nmail: john@example.com\n"));
            Assert.Equal("John Smith", objContact.CommonName);
            Assert.Equal("john@example.com", objContact.Email);
        }

        private ContactItem Contact()
        {
            // The values are chosen to test encoding: non-ASCII letters, a comma in the company, a
            // semicolon in the department and a line break in the notes.
            return new ContactItem
            {
                Contact_ID = new ContactID("reader", "mailbox", "folder", "1"),
                FirstName = "Zoë", LastName = "Müller", FullName = "Zoë Müller", CompanyName = "Acme, Inc.", Department = "R;D",
                Email1Address = "zoe@example.com", HomeTelephoneNumber = "555 0101", NickName = "Zo",
                Birthday = new DateTime(1990, 12, 24), Notes = "Line one\nline two",
            };
        }

        /// <summary>
        /// Builds a new writer on each call, so repeated calls in one test write into the same
        /// folder. The item is added with a null folder, and the file is read from the last success
        /// report.
        /// </summary>
        private List<string> ExportToVCard(GenericMessageItem p_objItem, VCardVersionType p_Version, List<ItemInfo> p_objSucceeded, List<ExportFileInfo> p_objRenamed)
        {
            IWriter objWriter = new vCardWriterFactory().CreateInstance(new CreateWriterParams { p_strPath = m_strDir });
            objWriter.OnExportSuccess += p_objSucceeded.Add;
            objWriter.onExportFileNameChanged += p_objRenamed.Add;
            Assert.True(objWriter.AddItem(null, new CreateParams { objGenericMsgItem = p_objItem, DestinationFolderPath = m_strDir, DestinationFileNameWithoutExtension = "Zoë Müller", VCardVersion = p_Version }));
            string strText = File.ReadAllText(p_objSucceeded.Last().SavedFilePath);
            // The file must end with CRLF; the split then removes empty entries, so the trailing
            // break does not leave a blank line.
            Assert.EndsWith("END:VCARD\r\n", strText);
            return strText.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Version differences. 2.1 writes UTF-8 as quoted-printable (ü becomes =C3=BC, a line
        /// break becomes =0D=0A) and does not escape the comma. 3.0 and 4.0 write text as it is and
        /// escape the break as \n. Every version escapes the semicolon. BDAY is 1990-12-24 except
        /// in 4.0, where it is 19901224.
        /// </summary>
        [Theory]
        [InlineData(VCardVersionType.V2_1, "VERSION:2.1", "N;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:M=C3=BCller;Zo=C3=AB;;;", "ORG:Acme, Inc.;R\\;D", "TEL;HOME;VOICE:555 0101", "EMAIL;INTERNET;PREF:zoe@example.com", "BDAY:1990-12-24", "NOTE;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:Line one=0D=0Aline two")]
        [InlineData(VCardVersionType.V3_0, "VERSION:3.0", "N:Müller;Zoë;;;", "ORG:Acme\\, Inc.;R\\;D", "TEL;TYPE=HOME,VOICE:555 0101", "EMAIL;TYPE=INTERNET,PREF:zoe@example.com", "NICKNAME:Zo", "NOTE:Line one\\nline two")]
        [InlineData(VCardVersionType.V4_0, "VERSION:4.0", "FN:Zoë Müller", "TEL;TYPE=home,voice;VALUE=text:555 0101", "EMAIL;PREF=1:zoe@example.com", "BDAY:19901224", "NICKNAME:Zo", "NOTE:Line one\\nline two")]
        public void ContactIsWrittenInTheVersionAsked(VCardVersionType p_Version, params string[] p_strLines)
        {
            // The file must begin with BEGIN:VCARD; the other lines may appear in any order.
            List<string> objLines = ExportToVCard(Contact(), p_Version, new List<ItemInfo>(), new List<ExportFileInfo>());
            Assert.Equal("BEGIN:VCARD", objLines[0]);
            foreach (string strLine in p_strLines)
                Assert.Contains(strLine, objLines);
        }

        [Fact]
        public void DatesAreWrittenInTheGregorianCalendarWhateverTheCulture()
        {
            ContactItem objContact = Contact();
            objContact.LastModificationTime = new DateTime(2026, 1, 5, 9, 30, 0, DateTimeKind.Utc);
            System.Globalization.CultureInfo objCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Thai culture uses the Buddhist calendar by default, so any date formatted with the
            // current culture would show a different year.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                List<string> objLines = ExportToVCard(objContact, VCardVersionType.V3_0, new List<ItemInfo>(), new List<ExportFileInfo>());
                Assert.Contains("BDAY:1990-12-24", objLines);
                // REV is the UTC modification time in basic format with a Z suffix.
                Assert.Contains("REV:20260105T093000Z", objLines);
            }
            finally
            {
                // The culture is restored in finally, so a failed assertion cannot leave the
                // thread in Thai culture for later tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = objCulture;
            }
        }

        [Fact]
        public void ListIsAGroupWithMembersInVersion4AndEmailsBefore()
        {
            DistListItem objList = new DistListItem
            {
                DistList_ID = new DistributionListID("reader", "mailbox", "folder", "2"), DLName = "Team",
                Members = new System.Collections.ArrayList { new DistListEntry { Name = "John", EmailID = "john@example.com" } },
            };
            // In 4.0 a list member becomes a MEMBER line with a mailto address.
            Assert.Contains("MEMBER:mailto:john@example.com", ExportToVCard(objList, VCardVersionType.V4_0, new List<ItemInfo>(), new List<ExportFileInfo>()));
            // In 3.0 the same member is written as an EMAIL line instead.
            Assert.Contains("EMAIL;TYPE=INTERNET:john@example.com", ExportToVCard(objList, VCardVersionType.V3_0, new List<ItemInfo>(), new List<ExportFileInfo>()));
        }

        [Fact]
        public void LongLinesAreFoldedInVersion3()
        {
            ContactItem objContact = Contact();
            // 200 characters is far more than one 75-byte line, so the NOTE line has to be folded.
            objContact.Notes = new string('x', 200);
            List<ItemInfo> objSucceeded = new List<ItemInfo>();
            List<string> objLines = ExportToVCard(objContact, VCardVersionType.V3_0, objSucceeded, new List<ExportFileInfo>());

            // Counted in UTF-8 bytes, not characters, since the folding limit is in octets.
            Assert.All(objLines, l => Assert.True(System.Text.Encoding.UTF8.GetByteCount(l) <= 75));
            // Removing each CRLF followed by a space restores the whole NOTE line, so folding must
            // not add or lose characters.
            Assert.Contains("\r\nNOTE:" + objContact.Notes + "\r\n", File.ReadAllText(objSucceeded[0].SavedFilePath).Replace("\r\n ", ""));
        }

        [Fact]
        public void ExistingFileNameGetsANumberAndIsReported()
        {
            List<ItemInfo> objSucceeded = new List<ItemInfo>();
            List<ExportFileInfo> objRenamed = new List<ExportFileInfo>();
            ExportToVCard(Contact(), VCardVersionType.V2_1, objSucceeded, objRenamed);
            // The same name in the same folder a second time is expected to be renamed rather than
            // overwritten.
            ExportToVCard(Contact(), VCardVersionType.V2_1, objSucceeded, objRenamed);

            // The second file gets " (1)" before the extension, and its success record marks the
            // rename.
            Assert.Equal(Path.Combine(m_strDir, "Zoë Müller (1).vcf"), objSucceeded[1].SavedFilePath);
            Assert.True(objSucceeded[1].FileNameChanged);
            // The rename event carries the path that was first requested.
            Assert.Equal(Path.Combine(m_strDir, "Zoë Müller.vcf"), objRenamed.Single().OriginalFileName);
            // The first file is still there, so the renamed write did not replace it.
            Assert.True(File.Exists(objSucceeded[0].SavedFilePath));
        }

        [Fact]
        public void ExportIntoTheFolderTheHostNamesWhenTheSourceFolderHasAWindowsOnlyCharacter()
        {
            // A colon is not allowed in Windows paths. The export is still expected to write all
            // three vCards under out.
            Directory.CreateDirectory(Path.Combine(m_strDir, "a:b"));
            string strSource = WriteSource(Path.Combine("a:b", "book.ldif"), Thunderbird);

            Assert.Equal(0, Program.Export("VCARD", Path.Combine(m_strDir, "out"), new[] { strSource }, 0));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(m_strDir, "out"), "*.vcf", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void ParentFolderSegmentsOfTheSourceFolderStayInsideTheDestination()
        {
            string strDestination = Path.Combine(m_strDir, "out");
            // The folder path climbs two levels with "..", trying to lead outside the destination.
            Folder objFolder = new Folder(new FolderID("reader", "mailbox", "folder", FolderType.Normal), "mailbox", "mailbox", "folder") { m_folderPath = "../../escaped/book.ldif" };
            IWriter objWriter = new vCardWriterFactory().CreateInstance(new CreateWriterParams { p_strPath = strDestination });
            // The private static item-parameter builder is called by reflection with the contact,
            // folder and destination.
            CreateParams objParams = (CreateParams)typeof(Program).GetMethod("CreateItemParams", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { Contact(), objFolder, strDestination });

            Assert.True(objWriter.AddFolder(objFolder));
            Assert.True(objWriter.AddItem(objFolder, objParams));
            // The ".." segments are dropped, so the result is out/escaped/book.ldif, inside the
            // destination, with the file name used as a folder.
            Assert.Equal(Path.Combine(strDestination, "escaped", "book.ldif"), objParams.DestinationFolderPath);
            // Exactly one vCard was written into that resolved folder.
            Assert.Single(Directory.GetFiles(objParams.DestinationFolderPath, "*.vcf"));
        }

        [Fact]
        public void ExportCommandWritesAVCardPerContactAndList()
        {
            string strSource = WriteSource("book.ldif", Thunderbird);
            string strDestination = Path.Combine(m_strDir, "out");

            Assert.Equal(0, Program.Export("VCARD", strDestination, new[] { strSource }, 0));

            string[] strFiles = Directory.GetFiles(strDestination, "*.vcf", SearchOption.AllDirectories);
            // One file per contact and list, named from the full name or list name. Ordinal
            // sorting makes the comparison independent of the order the files are listed in.
            Assert.Equal(new[] { "John Smith.vcf", "Team.vcf", "Zoe Muller.vcf" }, strFiles.Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Contains("FN:Team", File.ReadAllText(strFiles.Single(f => f.EndsWith("Team.vcf"))));
            // The address line is expected as street, locality, an empty region, then postal code,
            // all taken from the home address attributes.
            Assert.Contains(";1 Main St;Springfield;;90210;", File.ReadAllText(strFiles.Single(f => f.EndsWith("John Smith.vcf"))));
        }
    }
}
