/*
 * Covers the user pages of the running site: registration and its answer codes, login by name or
 * e-mail, the User.aspx summary, contact editing and relationship listing. Each user comes from
 * site.Register, which also creates a contact holding the e-mail, or from NewName when only a name
 * is needed. Answers are single letters such as T and F, or JSON and XML bodies that are read back
 * to check what was stored.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace ObvaVik.WebAPI.Tests
{
    [Collection("Site")]
    public class UserTests
    {
        private readonly SiteFixture site;

        public UserTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public async Task Home_RedirectsToTheApiPage_WhichNamesEveryPage()
        {
            // HttpClient follows the redirect, so RequestMessage holds the final address rather
            // than the one asked for.
            HttpResponseMessage response = await site.Client.GetAsync("");
            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal("/Doc/api.htm", response.RequestMessage.RequestUri.AbsolutePath);
            string page = await response.Content.ReadAsStringAsync();
            // Every top-level .aspx and .ashx file under src must be named on the API page, so
            // adding a page means listing it there too.
            foreach (string file in Directory.GetFiles(Path.Combine(SiteFixture.Root, "src")).Select(Path.GetFileName).Where(f => f.EndsWith(".aspx") || f.EndsWith(".ashx")))
            {
                Assert.Contains(file, page);
            }
        }

        [Fact]
        public void Register_StoresAnEffectiveUserWithItsEmailInTheContact()
        {
            string userName = site.Register("reg");
            // A second user is registered so the checks show that each contact belongs to its own
            // user.
            string other = site.Register("reg");
            Assert.Equal(userName + "@example.org", site.Json("UserContact.aspx?Output=json&UserName=" + userName).GetProperty("Email").GetString());
            Assert.Equal(other + "@example.org", site.Json("UserContact.aspx?Output=json&UserName=" + other).GetProperty("Email").GetString());
            // The password pw set by Register logs in.
            Assert.Equal("T", site.Get(string.Format("Login.aspx?UserName={0}&Password=pw", userName)));
        }

        [Fact]
        public void Register_AnswersCForATakenName_NForATakenEmail_FForABlankField()
        {
            string userName = site.Register("taken");
            // A taken user name answers with text starting C:, a taken e-mail with N:, and a
            // missing Email field with F.
            Assert.StartsWith("C:", site.Get(string.Format("Register.aspx?UserName={0}&Password=pw&Email=other{0}@example.org", userName)));
            Assert.StartsWith("N:", site.Get(string.Format("Register.aspx?UserName=other{0}&Password=pw&Email={0}@example.org", userName)));
            Assert.Equal("F", site.Get(string.Format("Register.aspx?UserName=blank{0}&Password=pw", userName)));
        }

        [Fact]
        public void Login_AnswersTForTheRightPassword()
        {
            string userName = site.Register("login");
            string other = site.Register("login");
            Assert.Equal("T", site.Get(string.Format("Login.aspx?UserName={0}&Password=pw", userName)));
            Assert.Equal("T", site.Get(string.Format("Login.aspx?UserName={0}&Password=pw", other)));
            // An e-mail given in the UserName field logs in as the user who owns it.
            Assert.Equal("T", site.Get(string.Format("Login.aspx?UserName={0}@example.org&Password=pw", userName)));
        }

        [Fact]
        public void Login_AnswersYForAnUnknownUserOrEmail_MForAWrongPassword_FForABlankField()
        {
            string userName = site.Register("wrong");
            // An unknown name or e-mail answers Y, a wrong password M, and a missing Password F.
            Assert.Equal("Y", site.Get(string.Format("Login.aspx?UserName=unknown{0}&Password=pw", userName)));
            Assert.Equal("Y", site.Get(string.Format("Login.aspx?UserName=unknown{0}@example.org&Password=pw", userName)));
            Assert.Equal("M", site.Get(string.Format("Login.aspx?UserName={0}&Password=px", userName)));
            Assert.Equal("F", site.Get(string.Format("Login.aspx?UserName={0}", userName)));
        }

        [Fact]
        public void User_SummarisesContactAvatarInUseRelationshipsByKindAndGatheredPhotos()
        {
            string userName = site.Register("sum");
            // RelationShip 0 twice, 1 once and 2 once, each with a new other user, give the counts
            // checked below: FollowList 2, FanList 1, BlackList 1.
            foreach (string relationShip in new[] { "0", "0", "1", "2" })
            {
                Assert.Equal("T", site.Get(string.Format("UserRelationshipEdit.aspx?UserName={0}&OtherUserName={1}&RelationShip={2}", userName, SiteFixture.NewName("other"), relationShip)));
            }
            foreach (string avatar in new[] { "first", "second" })
            {
                // The avatar uploaded second is the one in use, so Avatar must be second_40.jpg.
                Assert.Equal("T", site.Get("UserAvatarEdit.aspx?Command=Upload&DataValue=" + Uri.EscapeDataString(JsonSerializer.Serialize(new { UserName = userName, Avatar = avatar + "_40.jpg" }))));
            }
            foreach (string photo in new[] { "a", "b" })
            {
                // Two gathered photos give a GatherList count of 2.
                Assert.Equal("T", site.Get(string.Format("UserGatherThirdPhotoEdit.aspx?Command=Add&UserName={0}&ThirdUserName={0}&ShortDescription={1}", userName, photo)));
            }

            JsonElement info = site.Json(string.Format("User.aspx?UserName={0}&Password=pw&Output=json", userName));
            Assert.Equal(userName + "@example.org", info.GetProperty("Email").GetString());
            Assert.Equal("second_40.jpg", info.GetProperty("Avatar").GetString());
            Assert.Equal(2, info.GetProperty("FollowList").GetInt32());
            Assert.Equal(1, info.GetProperty("FanList").GetInt32());
            Assert.Equal(1, info.GetProperty("BlackList").GetInt32());
            Assert.Equal(2, info.GetProperty("GatherList").GetInt32());
            // A wrong password answers an empty body instead of a summary.
            Assert.Equal("", site.Get(string.Format("User.aspx?UserName={0}&Password=px&Output=json", userName)));
        }

        [Fact]
        public void UserContactEdit_UpdatesAndDeletesById_AndAdds()
        {
            string userName = site.Register("contact");
            string other = site.Register("contact");
            // Register created this contact, and its Id is needed for Update and Delete.
            int id = site.Json("UserContact.aspx?Output=json&UserName=" + userName).GetProperty("Id").GetInt32();

            Assert.Equal("T", site.Get(string.Format("UserContactEdit.aspx?Command=Update&UserContactId={0}&UserName={1}&Email={1}@example.org&Phone1=123&City=Oslo", id, userName)));
            JsonElement contact = site.Json("UserContact.aspx?Output=json&UserName=" + userName);
            Assert.Equal("123", contact.GetProperty("Phone1").GetString());
            Assert.Equal("Oslo", contact.GetProperty("City").GetString());
            // The other user's contact is untouched, so its City is JSON null.
            Assert.Equal(JsonValueKind.Null, site.Json("UserContact.aspx?Output=json&UserName=" + other).GetProperty("City").ValueKind);

            Assert.Equal("T", site.Get("UserContactEdit.aspx?Command=Delete&UserContactId=" + id));
            // Without Output=json, and with no contact left, the page answers an empty body.
            Assert.Equal("", site.Get("UserContact.aspx?UserName=" + userName));

            // Add needs no id and creates a new contact; QQ comes back as a string.
            Assert.Equal("T", site.Get(string.Format("UserContactEdit.aspx?Command=Add&UserName={0}&QQ=42", userName)));
            Assert.Equal("42", site.Json("UserContact.aspx?Output=json&UserName=" + userName).GetProperty("QQ").GetString());
        }

        [Fact]
        public void UserContactEdit_AnswersFWithoutCommandOrId()
        {
            // A missing Command, Update without UserContactId and Delete without it all answer F.
            Assert.Equal("F", site.Get("UserContactEdit.aspx?UserName=nobody&City=Oslo"));
            Assert.Equal("F", site.Get("UserContactEdit.aspx?Command=Update&UserName=nobody&City=Oslo"));
            Assert.Equal("F", site.Get("UserContactEdit.aspx?Command=Delete"));
        }

        [Fact]
        public void UserRelationship_ListsAPageOfRelatedUsersWithTheirAvatars()
        {
            string userName = site.Register("rel");
            string fan = site.Register("fan");
            string second = site.Register("fan");
            string followed = site.Register("followed");
            // Two users get RelationShip 1 and one gets 0, so only the first two appear in the
            // RelationShip=1 list.
            foreach (string[] pair in new[] { new[] { fan, "1" }, new[] { second, "1" }, new[] { followed, "0" } })
            {
                Assert.Equal("T", site.Get(string.Format("UserRelationshipEdit.aspx?UserName={0}&OtherUserName={1}&RelationShip={2}", userName, pair[0], pair[1])));
            }
            Assert.Equal("T", site.Get("UserAvatarEdit.aspx?Command=Upload&DataValue=" + Uri.EscapeDataString(JsonSerializer.Serialize(new { UserName = fan, Avatar = "fan_40.jpg" }))));

            JsonElement page = site.Json(string.Format("UserRelationship.aspx?UserName={0}&RelationShip=1&Number=10&StartIndex=1&Output=json", userName));
            // The JSON is an object keyed by user name, holding fan then second, with each key
            // mapped to that user's avatar.
            Assert.Equal(new[] { fan, second }, page.EnumerateObject().Select(p => p.Name));
            Assert.Equal("fan_40.jpg", page.GetProperty(fan).GetString());
            // A user with no avatar maps to an empty string.
            Assert.Equal("", page.GetProperty(second).GetString());

            // Number=1 with StartIndex=2 is page two of one row each, so it holds only second.
            // Without paging both users come back.
            JsonElement page2 = site.Json(string.Format("UserRelationship.aspx?UserName={0}&RelationShip=1&Number=1&StartIndex=2&Output=json", userName));
            Assert.Equal(new[] { second }, page2.EnumerateObject().Select(p => p.Name));
            Assert.Equal(new[] { fan, second }, site.Json(string.Format("UserRelationship.aspx?UserName={0}&RelationShip=1&Output=json", userName)).EnumerateObject().Select(p => p.Name));
            // The XML form puts each UserName directly before its Avatar.
            Assert.Matches(string.Format(@"<UserName>{0}</UserName>\s*<Avatar>fan_40.jpg</Avatar>", fan), site.Get(string.Format("UserRelationship.aspx?UserName={0}&RelationShip=1&Number=10&StartIndex=1", userName)));
        }

        [Fact]
        public void UserRelationshipEdit_AnswersFForABlankField()
        {
            // A missing RelationShip answers F.
            Assert.Equal("F", site.Get("UserRelationshipEdit.aspx?UserName=a&OtherUserName=b"));
        }
    }
}
