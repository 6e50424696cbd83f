using System.Collections;
using System.IO;
using System.Linq;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class DynamicPagesTests
    {
        // Each FormTemplate: FormSchemaID, FormSchemaName, then the form itself (third child).
        const string Templates = @"<NorvoniaTemplate>
<FormTemplate><FormSchemaID>1</FormSchemaID><FormSchemaName>Hikers</FormSchemaName>
 <Form id='210001' ParentControlID='200000' TitleHandler='Hikers'>
  <Panel><Label name='Trails' Placement='1' Align='Left' /></Panel>
  <ListBox id='210011'><Handler>PlayAudio</Handler></ListBox>
  <ImageBox id='210012' />
  <ListBox id='210013'><Handler>PlayAudio</Handler></ListBox>
  <ListBox id='210014' />
  <CommandButton name='Reply' tiedtoInput='i1'><Handler Formid='210002'>FormHandler</Handler></CommandButton>
  <Input id='i1' type='Photo' />
  <Toolbar />
 </Form></FormTemplate>
<FormTemplate><FormSchemaID>2</FormSchemaID><FormSchemaName>News</FormSchemaName>
 <Form id='300100' ParentControlID='300000' TitleHandler='News---ch---Daily' /></FormTemplate>
<FormTemplate><FormSchemaID>3</FormSchemaID><FormSchemaName>Weather</FormSchemaName>
 <Form id='400100' ParentControlID='400000' TitleHandler='Weather---svc---Forecast' Tip='Today'>
  <Input id='i2' type='Text' Required='True' />
  <Panel><Input id='i3' type='Photo' /></Panel>
  <TextBox tiedtoInput='i2' />
  <OtherForms><Form id='400101'><Label name='Tomorrow' /></Form></OtherForms>
 </Form></FormTemplate>
<FormTemplate><FormSchemaID>4</FormSchemaID><FormSchemaName>Quotes</FormSchemaName>
 <Form id='400200' ParentControlID='400000' TitleHandler='Quotes---svc---Stocks'><Input id='i4' type='Text' /></Form></FormTemplate>
</NorvoniaTemplate>";

        const string Log = @"<MivoVex><MyCommunityData><FormID id='210001'>
 <ControlID id='210011'>
  <NorvoniaData><SubType>1</SubType><Title>Hikers</Title><PayLoad><Name /><Data>Hello all</Data></PayLoad></NorvoniaData>
  <NorvoniaData><SubType>2</SubType><Title>Hikers</Title><PayLoad><Name>summit</Name><Data>/p/summit.jpg</Data></PayLoad></NorvoniaData>
  <NorvoniaData><SubType>3</SubType><Title>Ann</Title><PayLoad><Name>song</Name><Data>/p/song.mp3</Data></PayLoad></NorvoniaData>
 </ControlID>
 <ControlID id='210013'>
  <NorvoniaData><SubType>2</SubType><Title>Ann</Title><PayLoad><Name>lake</Name><Data>/p/lake.jpg</Data></PayLoad></NorvoniaData>
 </ControlID>
</FormID></MyCommunityData><MyChannelData /><MyServicesData /><MyGameData /><MyResourceData /></MivoVex>";

        const string Inbox = "<InboxLog><Item><Type>1</Type><SubType>2</SubType><TargetName>Hikers</TargetName>"
            + "<DataName>summit</DataName><DataPath>/p/summit.jpg</DataPath></Item></InboxLog>";

        static readonly string Spaces = new NorvoniaHandleDynamicPages().addSpaces();

        static TestStorage Storage()
        {
            var s = new TestStorage();
            File.WriteAllText(s.PathOf("TemplateFile.xml"), Templates);
            File.WriteAllText(s.PathOf("LogFile.xml"), Log);
            File.WriteAllText(s.PathOf("InboxLog.xml"), Inbox);
            return s;
        }

        static string[] Column(IEnumerable rows, string key)
        {
            return rows.Cast<Hashtable>().Select(r => (string)r[key]).ToArray();
        }

        [Fact]
        public void FormsAreReadFromTheTemplate()
        {
            using (Storage())
            {
                var pages = new NorvoniaHandleDynamicPages();
                var community = new ArrayList(pages.getCommunityControlValues("TemplateFile.xml", 210001, 200000, 210001));
                Assert.Equal(new[] { "Panel", "Label", "ListBox", "ImageBox", "ListBox", "ListBox", "CommandButton" }, Column(community, "controlType"));
                Assert.Equal("Left", ((Hashtable)community[1])["Align"]);
                Assert.Equal(new[] { null, null, "PlayAudio1", null, "PlayAudio2", null, "FormHandler" }, Column(community, "handler"));
                var reply = (Hashtable)community[6];
                Assert.Equal("210002", reply["id"]);
                Assert.False(reply.ContainsKey("tiedtoInput"));
                Assert.Equal("210001", pages.coreServiceNode.Attributes["id"].Value);

                // A service's other page, as a detail page under the services list asks for it.
                var other = new ArrayList(pages.getCommunityControlValues("TemplateFile.xml", 400100, 400000, 400101));
                Assert.Equal(new[] { "Tomorrow" }, Column(other, "name"));
                Assert.Equal("400101", pages.activeFormNode.Attributes["id"].Value);
                var main = new ArrayList(pages.getChannelServiceControlValues("TemplateFile.xml", 400100, 400100));
                Assert.Equal(new[] { "Panel", "TextBox", "OtherForms" }, Column(main, "controlType"));
                Assert.Equal(new[] { "i1", "i2", "i3" }, Column(pages.inputArrayList, "id"));

                Assert.Equal("Weather", pages.getServiceNode(400100)["FormSchemaName"].InnerText);
                Assert.Null(pages.getServiceNode(999999));
                Assert.Equal(new[] { "210011", "210012", "210013", "210014" },
                    new[] { "1", "2", "3", "4" }.Select(t => pages.GetCommunityControlID("210001", t)));
            }
        }

        [Fact]
        public void ChannelAndServiceListsAreReadFromTheTemplate()
        {
            using (Storage())
            {
                var pages = new NorvoniaHandleDynamicPages();
                ArrayList services = pages.getControlData("TemplateFile.xml", "100000", "400000", "");
                Assert.Equal(new[] { "Weather---svc---Forecast", "Quotes---svc---Stocks" }, Column(services, "TitleHandler"));
                Assert.Equal(new[] { "Today", "" }, Column(services, "Tip"));
                Assert.Equal(new[] { "400100", "400200" }, Column(services, "Id"));
                Assert.Equal(new[] { "300100" }, Column(pages.getChannelServiceControlData("TemplateFile.xml", "100000", "300000"), "Id"));

                // Share targets: only services with an input of the shared type; Required tells of a required text input.
                ArrayList photo = pages.getSpecificServices("TemplateFile.xml", "100000", "400000", "Photo");
                Assert.Equal(new[] { "Weather---svc---Forecast" }, Column(photo, "ServiceName"));
                ArrayList text = pages.getSpecificServices("TemplateFile.xml", "100000", "400000", "Text");
                Assert.Equal(new[] { "Weather---svc---Forecast", "Quotes---svc---Stocks" }, Column(text, "ServiceName"));
                Assert.Equal(new[] { "True", "False" }, Column(text, "Required"));
                Assert.Equal(new object[] { "News---ch---Daily" }, pages.getSpecificServices("TemplateFile.xml", "100000", "300000", "Photo").ToArray());
            }
        }

        [Fact]
        public void StoredDataAndInboxAreListed()
        {
            using (Storage())
            {
                var pages = new NorvoniaHandleDynamicPages();
                Assert.Equal(new object[] { "Hello all", "/p/summit.jpg", "song" + Spaces + "/p/song.mp3" },
                    pages.getControlData("LogFile.xml", "210001", "210011", "400000").ToArray());
                Assert.Equal(new object[] { "summit&&&&/p/summit.jpg", "lake&&&&/p/lake.jpg" }, pages.getAlbumData("LogFile.xml", "2").ToArray());

                ArrayList inbox = pages.getInboxItems();
                Assert.Equal(new[] { "summit" }, Column(inbox, "DataName"));
                Assert.Equal(new[] { "/p/summit.jpg" }, Column(inbox, "DataPath"));
                Assert.Equal(new[] { "Hikers" }, Column(inbox, "TargetName"));
            }
        }

        [Fact]
        public void DataIsFilteredByContactAndByCommunity()
        {
            using (Storage())
            {
                var pages = new NorvoniaHandleDynamicPages();
                pages.selectedContact = "Ann";
                Assert.Equal(new object[] { "song" + Spaces + "/p/song.mp3" }, pages.getControlData("LogFile.xml", "210001", "210011", "400000").ToArray());

                // Under the communities list only the community's own entries show, pictures with their names.
                pages.selectedContact = "";
                pages.CommunityServiceOrChannelName = "Hikers";
                Assert.Equal(new object[] { "Hello all", "summit" + Spaces + "/p/summit.jpg" },
                    pages.getControlData("LogFile.xml", "210001", "210011", "200000").ToArray());
                Assert.Empty(pages.getControlData("LogFile.xml", "210001", "210099", "200000"));
            }
        }

        [Fact]
        public void AnUnknownOtherPageShowsTheServiceItself()
        {
            using (Storage())
            {
                var pages = new NorvoniaHandleDynamicPages();
                Assert.Equal(new[] { "Panel", "TextBox", "OtherForms" }, Column(pages.getChannelServiceControlValues("TemplateFile.xml", 400100, 400199), "controlType"));
                Assert.Equal("400100", pages.activeFormNode.Attributes["id"].Value);
            }
        }
    }
}
