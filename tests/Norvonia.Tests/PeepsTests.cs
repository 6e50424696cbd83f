/*
 * Drives the Peeps screens of a running program through their lists and menus, and checks what
 * they show and what they queue. Each test stores server items built by Item, mostly the fixed set
 * from ReceiveMedia, then opens Selection from Home and steps into Groups forms, finding each new
 * form by its FlowLevel. Pick and Click find a menu item by its text anywhere in a form's menu
 * tree and perform it, either awaited or left running when a dialog follows. Uploads are read back
 * by building the outgoing file and taking the child elements of its root.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DalviVel;
using MivoVex.UI;
using Xunit;

namespace Norvonia.Tests
{
    /// <summary>
    /// Peeps: Home's first item opens Selection(0), the communities with their media counts, and
    /// Groups, a community's levels, its media from LogFile.xml and its shares.
    /// </summary>
    public class PeepsTests
    {
        /// <summary>
        /// Counter shared by every Item call in the process and never reset, so each item gets its
        /// own StreamID suffix and FileName, even across tests.
        /// </summary>
        static int stream;

        /// <summary>
        /// Builds a PNG that is width by 10 pixels, filled with a red whose channel is width * 5,
        /// and returns it in base64, so a picture's width and colour later show which item it came
        /// from: Png(20) gives red 100 and Png(30) gives 150. Color.FromArgb throws above 255, so
        /// width must stay at or below 51.
        /// </summary>
        internal static string Png(int width)
        {
            using (Bitmap picture = new Bitmap(width, 10))
            using (Graphics graphics = Graphics.FromImage(picture))
            using (MemoryStream png = new MemoryStream())
            {
                graphics.Clear(Color.FromArgb(width * 5, 0, 0));
                picture.Save(png, ImageFormat.Png);
                return Convert.ToBase64String(png.ToArray());
            }
        }

        /// <summary>One community item (command 102) as the server sends it.</summary>
        internal static string Item(string subType, string formID, string controlID, string title, string name, string data, string thumbnail = null)
        {
            // The counter is raised before use, so the first call ends the id in 0001 and the
            // tenth in 000a; FileName reuses the raised value.
            string id = "3f2504e0-4f89-11d3-9a0c-0305e82c" + (++stream).ToString("x4");
            // Without data, the item carries a page address built from its own id.
            if (data == null)
                data = "http://www.norvonia.example/norvonia30/RenderPhone.aspx?ID=" + id;
            // Values are concatenated as they are, so they enter the XML as markup; the Reserved
            // thumbnail element is written only when a thumbnail is given.
            return "<NorvoniaData><StreamID>" + id + "</StreamID><Type>1</Type><SubType>" + subType + "</SubType><FormID>" + formID + "</FormID><ControlID>"
                + controlID + "</ControlID><Title>" + title + "</Title><PayLoad><Commandline>102</Commandline><FileNameList><Name>" + name + "</Name><FileName>"
                + name + stream + ".dat</FileName></FileNameList><Data>" + data + "</Data></PayLoad>"
                + (thumbnail == null ? "" : "<Reserved><Thumbnail>" + thumbnail + "</Thumbnail></Reserved>") + "</NorvoniaData>";
        }

        /// <summary>Private's media: a video with its thumbnail, two blogs, an audio, two photos; Friends: one photo.</summary>
        static void ReceiveMedia()
        {
            // All seven items go in one Store call. By SubType, 4 is the video, 1 the blogs, 3 the
            // audio and 2 the photos, as the lists built from them show, and the counts give the
            // Peeps row Private (1 V, 2 B, 1 A, 2 P). Widths 20 to 50 keep each picture's red
            // channel distinct.
            HomeJobsTests.Store(string.Concat(Item("4", "200001", "200004", "Private", "clip", null, Png(20)),
                Item("1", "200001", "200002", "Private", "", "Short blog"),
                Item("1", "200001", "200002", "Private", "", "A blog that runs past twenty characters"),
                Item("3", "200001", "200003", "Private", "song", Convert.ToBase64String(new byte[] { 1, 2, 3 })),
                Item("2", "200001", "200005", "Private", "lake", Png(30)),
                Item("2", "200001", "200005", "Private", "hill", Png(40)),
                Item("2", "200011", "200015", "Friends", "party", Png(50))));
        }

        static string[] Texts(ListView list)
        {
            // Splitting on spaces with empty entries removed, then rejoining, collapses any run of
            // spaces to one, so padded row text compares as plain words.
            return list.Items.Cast<ListViewItem>().Select(item => string.Join(" ", item.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
        }

        static MenuItem Menu(Form form, string text)
        {
            // The lookup is handed to Ui.Do with the form; the result is null when no item
            // anywhere in the menu has that text.
            return Ui.Do(form, () => Find(form.Menu.MenuItems, text));
        }

        static MenuItem Find(Menu.MenuItemCollection items, string text)
        {
            // The search is depth-first: each item is tested before its submenu, and the first
            // match in menu order wins.
            foreach (MenuItem item in items)
            {
                MenuItem found = item.Text == text ? item : Find(item.MenuItems, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Focuses the row of the list that starts with text and clicks the menu item.</summary>
        static void Pick(Form form, string list, string text, string menu, bool wait = true)
        {
            Action pick = () =>
            {
                // A row matches when its trimmed text starts with text, or when text follows a
                // space, so Videos finds the row 1 Videos. First throws when no row matches, and a
                // menu text that Find misses makes PerformClick fail on null.
                ListViewItem row = Ui.Field<ListView>(form, list).Items.Cast<ListViewItem>().First(item => item.Text.Trim().StartsWith(text) || item.Text.Contains(" " + text));
                row.Focused = true;
                Find(form.Menu.MenuItems, menu).PerformClick();
            };
            // Callers pass wait false when the click raises a dialog or a form that the test
            // handles next, as in the Friends Videos, Invite and Click Photo picks.
            if (wait)
                Ui.Do(form, pick);
            else
                Ui.Begin(form, pick);
        }

        static Groups Level(int flowLevel, Form old)
        {
            // Excluding old makes the call return the newly opened form rather than the one it
            // came from; after a dialog or Back, the tests expect a new level-0 Groups and not the
            // earlier instance. Disposed forms never count.
            return Ui.WaitFor<Groups>(g => g != old && g.FlowLevel == flowLevel && !g.IsDisposed);
        }

        /// <summary>Opens Peeps from Home, then Private's levels.</summary>
        static Groups OpenPrivate(HomeTests.MainProgram program)
        {
            Selection peeps = program.Open<Selection>("Peeps");
            Pick(peeps, "listSelection", "Private", "Show");
            return Level(0, null);
        }

        /// <summary>Opens Private's levels, then one media type.</summary>
        static Groups OpenMedia(HomeTests.MainProgram program, string type)
        {
            Groups levels = OpenPrivate(program);
            Pick(levels, "listShare", type, "Show");
            // Level 1 is the list opened from the level-0 form just returned by OpenPrivate.
            return Level(1, levels);
        }

        /// <summary>The rows of a media list, "text imageIndex".</summary>
        static string[] Rows(Groups media)
        {
            // ImageIndex shows which picture a row uses: thumbnails take 0 upward in list order,
            // and the other items use a fixed index.
            return Ui.Do(media, () => Ui.Field<ListView>(media, "listShare").Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.ImageIndex).ToArray());
        }

        static void Click(Form form, string menu, bool wait = true)
        {
            // The item is looked up before the click is handed over, so a missing text gives null
            // here rather than inside the click.
            MenuItem item = Menu(form, menu);
            if (wait)
                Ui.Do(form, () => item.PerformClick());
            else
                Ui.Begin(form, () => item.PerformClick());
        }

        /// <summary>Waits until condition holds on the form's UI thread, as answered dialogs close a moment later.</summary>
        static bool Until(Form form, Func<bool> condition)
        {
            // Polls every 20 ms for up to 5 seconds, then checks once more so the result reflects
            // the latest state. It returns false on timeout instead of throwing, leaving the
            // failure to the caller's Assert.True.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!Ui.Do(form, condition) && watch.ElapsedMilliseconds < 5000)
                System.Threading.Thread.Sleep(20);
            return Ui.Do(form, condition);
        }

        static XmlElement[] Queued()
        {
            // Cast to XmlElement throws if the outgoing root holds any child that is not an
            // element. An empty queue gives an empty array, which Single then rejects.
            return new NorvoniaFilehandler().createOutgoingFile().DocumentElement.ChildNodes.Cast<XmlElement>().ToArray();
        }

        static string Text(XmlElement upload, string name)
        {
            // SelectSingleNode returns null for a missing child, so a name absent from the upload
            // fails with a null reference.
            return upload.SelectSingleNode(name).InnerText;
        }

        [Fact]
        public void PeepsListsCommunitiesWithMediaCounts()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Selection peeps = program.Open<Selection>("Peeps");
                // Friends shows zero for each media type it has no items of.
                Assert.Equal(new[] { "Private (1 V, 2 B, 1 A, 2 P)", "Friends (0 V, 0 B, 0 A, 1 P)" }, Ui.Do(peeps, () => Texts(Ui.Field<ListView>(peeps, "listSelection"))));
            }
        }

        [Fact]
        public void PeepsWithoutCommunitiesSaysTheyAreDownloading()
        {
            using (var s = new TestStorage())
            {
                // A template with an empty root leaves no community to list, which is the case
                // this message covers.
                File.WriteAllText(s.PathOf("TemplateFile.xml"), "<NorvoniaTemplate />");
                using (var program = new HomeTests.MainProgram())
                {
                    program.Select("Peeps");
                    Assert.Equal("Downloading communities.", Ui.Answer(DialogResult.OK));
                    // The form closes itself.
                    Assert.True(Until(program.Home, () => !Application.OpenForms.OfType<Selection>().Any(f => f.Visible)));
                }
            }
        }

        [Fact]
        public void ShowOpensTheCommunitysLevels()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Selection peeps = program.Open<Selection>("Peeps");
                Pick(peeps, "listSelection", "Private", "Show");
                Groups levels = Level(0, null);
                // The four media rows come first, each starting with its count, then the three
                // actions.
                Assert.Equal(new[] { "1 Videos", "2 Blogs", "1 Audios", "2 Fotos", "Share", "Invite", "Subscribe" }, Ui.Do(levels, () => Texts(Ui.Field<ListView>(levels, "listShare"))));
                // Peeps is no longer among the open forms once the levels show.
                Assert.DoesNotContain(peeps, Ui.Do(levels, () => Application.OpenForms.Cast<Form>().ToArray()));
            }
        }

        [Fact]
        public void FotosListThePhotosWithThumbnails()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Groups fotos = OpenMedia(program, "Fotos");
                // lake and hill keep the order they were stored in and take image indexes 0 and 1.
                Assert.Equal(new[] { "lake 0", "hill 1" }, Rows(fotos));
                ListView list = Ui.Field<ListView>(fotos, "listShare");
                // Each row's Tag holds the path of a stored file; decoding it gives widths 30 and
                // 40, the sizes Png gave lake and hill.
                Assert.Equal(new[] { 30, 40 }, Ui.Do(fotos, () => list.Items.Cast<ListViewItem>().Select(item => new Bitmap(new MemoryStream(File.ReadAllBytes(item.Tag.ToString()))).Width).ToArray()));
                // The list draws from the form's own imageList field, which holds just the two
                // thumbnails.
                Assert.Same(Ui.Field<ImageList>(fotos, "imageList"), Ui.Do(fotos, () => list.SmallImageList));
                Assert.Equal(2, Ui.Do(fotos, () => list.SmallImageList.Images.Count));
                Assert.True(Menu(fotos, "Start slide show").Enabled);
            }
        }

        [Fact]
        public void VideosAudiosAndBlogsListTheirItems()
        {
            using (HomeTests.Storage())
            {
                // Three programs share one storage, so items stored under the first one are still
                // there for the Audios and Blogs checks.
                using (var program = new HomeTests.MainProgram())
                {
                    ReceiveMedia();
                    Groups videos = OpenMedia(program, "Videos");
                    Assert.Equal(new[] { "clip 0" }, Rows(videos));
                    // The thumbnail that came with the video, not the video icon.
                    Assert.InRange(Ui.Do(videos, () => ((Bitmap)Ui.Field<ListView>(videos, "listShare").SmallImageList.Images[0]).GetPixel(5, 5).R), 90, 110);
                }
                using (var program = new HomeTests.MainProgram())
                    Assert.Equal(new[] { "song 13" }, Rows(OpenMedia(program, "Audios")));
                using (var program = new HomeTests.MainProgram())
                {
                    Groups blogs = OpenMedia(program, "Blogs");
                    // Titles are cut to twenty characters, so A blog that runs past twenty
                    // characters becomes A blog that runs pas; both blogs use index 12.
                    Assert.Equal(new[] { "Short blog 12", "A blog that runs pas 12" }, Rows(blogs));
                    Assert.True(Menu(blogs, "Blog reply").Enabled);
                }
            }
        }

        [Fact]
        public void MediaTypeWithoutItemsSaysSoAndReturnsToTheLevels()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Selection peeps = program.Open<Selection>("Peeps");
                Pick(peeps, "listSelection", "Friends", "Show");
                Groups levels = Level(0, null);
                // wait is false because Friends has no video, so the pick raises a dialog.
                Pick(levels, "listShare", "Videos", "Show", false);
                Assert.Equal("Data not present", Ui.Answer(DialogResult.OK));
                // Answering the dialog leaves a new level-0 form, not levels itself, and it still
                // counts 0 Videos.
                Groups back = Level(0, levels);
                Assert.Equal("0 Videos", Ui.Do(back, () => Texts(Ui.Field<ListView>(back, "listShare"))[0]));
            }
        }

        [Fact]
        public void BlogOpensInFullAndItsReplyIsQueued()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Groups blogs = OpenMedia(program, "Blogs");
                // The full-text label is fetched once and read again after Show and after Back.
                Label full = Ui.Field<Label>(blogs, "lblBlogDisplay");
                Pick(blogs, "listShare", "A blog", "Show");
                // Show on the longer blog puts the untruncated text in the label.
                Assert.Equal("A blog that runs past twenty characters", Ui.Do(blogs, () => full.Visible ? full.Text : ""));
                Click(blogs, "Back");
                Assert.False(Ui.Do(blogs, () => full.Visible));

                Click(blogs, "Blog reply");
                TextBox reply = Ui.Field<TextBox>(blogs, "txtBlogReply");
                Ui.Do(blogs, () => reply.Text = "Nice one");
                // Submit raises a confirmation, so it is left running while the test answers it.
                Click(blogs, "Submit", false);
                Assert.Equal("Blog reply submited", Ui.Answer(DialogResult.OK));
                // Single holds because nothing was queued before the reply.
                XmlElement upload = Queued().Single();
                // The reply carries the blog's FormID and ControlID as given to Item, the
                // community as Title and the typed text as Data.
                Assert.Equal(new[] { "200001", "200002", "Private", "Nice one" }, new[] { "FormID", "ControlID", "Title", "Data" }.Select(name => Text(upload, name)));
                Assert.EndsWith(".txt", Text(upload, "Name"));
                // The reply box hides only after the dialog closes, so the test waits for it.
                Assert.True(Until(blogs, () => !reply.Visible));
            }
        }

        [Fact]
        public void SlideShowShowsTheCommunitysPhotos()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                ReceiveMedia();
                Groups fotos = OpenMedia(program, "Fotos");
                // Started unawaited; the SlideShow form is then picked up with WaitFor.
                Click(fotos, "Start slide show", false);
                SlideShow show = Ui.WaitFor<SlideShow>();
                NorvoniaWidgets.BestFitPictureBox picture = Ui.Field<NorvoniaWidgets.BestFitPictureBox>(show, "pictureSlide");
                // The first slide is lake (width 30), and Next moves to hill (width 40), following
                // the order they were stored in.
                Assert.Equal(30, Ui.Do(show, () => picture.Photo.Width));
                Click(show, "Next");
                Assert.Equal(40, Ui.Do(show, () => picture.Photo.Width));
            }
        }

        [Fact]
        public void InviteOpensThePortalPage()
        {
            using (HomeTests.Storage())
            using (var program = new HomeTests.MainProgram())
            {
                // Invite needs no stored media, so ReceiveMedia is not called here.
                Groups levels = OpenPrivate(program);
                Pick(levels, "listShare", "Invite", "Show", false);
                WAPBrowser browser = Ui.WaitFor<WAPBrowser>();
                // The address names the community and the phone number as query values.
                Assert.Equal("http://www.norvonia.example/wap/InviteCommunity.aspx?Community=Private&CellNumber=5550100", browser.UrlString);
                Click(browser, "Back");
                // Back at the community's levels.
                Groups again = Level(0, levels);
                // Seven rows again: the four media types plus Share, Invite and Subscribe.
                Assert.Equal(7, Ui.Do(again, () => Ui.Field<ListView>(again, "listShare").Items.Count));
            }
        }

        [Fact]
        public void SharedPhotoIsQueuedToTheCommunity()
        {
            // The camera writes into the phone's shared picture folder.
            string[] folders = { "/My Documents/My Pictures", "/My Documents" };
            // Records which folders existed before the test, so cleanup removes only the ones this
            // test made.
            bool[] had = folders.Select(Directory.Exists).ToArray();
            try
            {
                using (HomeTests.Storage())
                using (var program = new HomeTests.MainProgram())
                {
                    Groups levels = OpenPrivate(program);
                    Pick(levels, "listShare", "Share", "Show");
                    Groups share = Level(1, levels);
                    // Click Photo opens a Selection for choosing the target, so it runs unawaited
                    // and WaitFor finds that form.
                    Pick(share, "listShare", "Click Photo", "Show", false);
                    Selection target = Ui.WaitFor<Selection>();
                    // Only this community is offered, already checked.
                    Assert.Equal(new[] { "Private True" }, Ui.Do(target, () => Ui.Field<ListView>(target, "listSelection").Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.Checked).ToArray()));
                    Ui.Do(target, () => Ui.Field<TextBox>(target, "txtFileName").Text = "My take");
                    Click(target, "Submit", false);
                    // Data submitted leads to a new level-0 form, not back to the Share list.
                    Assert.Equal("Data submitted", Ui.Answer(DialogResult.OK));
                    Groups back = Level(0, levels);
                    Assert.Equal(7, Ui.Do(back, () => Ui.Field<ListView>(back, "listShare").Items.Count));

                    XmlElement upload = Queued().Single();
                    // The upload takes the photos' ControlID 200005 and the typed file name as
                    // Name; Data is the path of the captured picture.
                    Assert.Equal(new[] { "200001", "200005", "Private", "My take" }, new[] { "FormID", "ControlID", "Title", "Name" }.Select(name => Text(upload, name)));
                    string file = Text(upload, "Data");
                    // The path lies under the outgoing folder and names a non-empty .jpg file.
                    Assert.StartsWith(new NorvoniaFilehandler().GetOutGoingFolderPath(), file);
                    Assert.EndsWith(".jpg", file);
                    Assert.True(new FileInfo(file).Length > 0);
                }
            }
            finally
            {
                // Folders are checked innermost first, so My Pictures can go before My Documents.
                // A folder is deleted only if it was created during this test and has been left
                // empty.
                for (int i = 0; i < folders.Length; i++)
                    if (!had[i] && Directory.Exists(folders[i]) && !Directory.EnumerateFileSystemEntries(folders[i]).Any())
                        Directory.Delete(folders[i]);
            }
        }
    }
}
