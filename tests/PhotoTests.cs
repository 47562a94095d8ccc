/*
 * Checks the gathered-photo pages of the running site. It covers UploadPhoto.ashx writing a 320
 * pixel thumbnail and a row, UserGatherThirdPhoto.aspx filtering by relationship and paging, and
 * the edit and comment pages. Rows are added through UserGatherThirdPhotoEdit.aspx with fixed
 * thumbnail and large file names and IsLike=1, then read back as JSON. Every test uses a fresh
 * user name, so each list holds only that test's rows.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Xunit;

namespace ObvaVik.WebAPI.Tests
{
    [Collection("Site")]
    public class PhotoTests
    {
        private readonly SiteFixture site;

        public PhotoTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Adds a row for userName gathering a photo of thirdUserName; the two names are equal for
        /// a user's own photo. Anything but T fails the test here.
        /// </summary>
        private void Add(string userName, string thirdUserName, string shortDescription)
        {
            Assert.Equal("T", site.Get(string.Format("UserGatherThirdPhotoEdit.aspx?Command=Add&UserName={0}&ThirdUserName={1}&ThirdPhotoThumb=t.jpg&ThirdPhotoLarge=l.jpg&IsLike=1&ShortDescription={2}", userName, thirdUserName, shortDescription)));
        }

        /// <summary>
        /// Output=json comes first, so query can carry any further filters.
        /// </summary>
        private JsonElement[] List(string query)
        {
            return site.Json("UserGatherThirdPhoto.aspx?Output=json&" + query).EnumerateArray().ToArray();
        }

        /// <summary>
        /// Descriptions keep the order the page returns them in, which the asserts below expect to
        /// be insertion order.
        /// </summary>
        private string[] Descriptions(string query)
        {
            return List(query).Select(p => p.GetProperty("ShortDescription").GetString()).ToArray();
        }

        [Fact]
        public void UploadPhoto_WritesTheThumbnailAndGathersThePhoto_AndAnswersFForNoImage()
        {
            string userName = SiteFixture.NewName("photo");
            byte[] photo = File.ReadAllBytes(Path.Combine(SiteFixture.Root, "tests", "photo.jpg"));
            // ShortDescription travels in the query string, while the body holds the raw image
            // bytes.
            string first = site.Post(string.Format("UploadPhoto.ashx?UserName={0}&ShortDescription=one", userName), photo);
            string second = site.Post(string.Format("UploadPhoto.ashx?UserName={0}&ShortDescription=two", userName), photo);
            Assert.Matches(string.Format(@"^T:Upload/{0}/\d+\.jpg$", userName), first);
            string name = Path.GetFileNameWithoutExtension(second);
            // Only the 320 pixel square thumbnail is checked by size; the original keeps its name
            // with a plain .jpg.
            Assert.Equal(new[] { 320, 320 }, SiteFixture.JpegSize(Path.Combine(SiteFixture.Root, "src", "Upload", userName, name + "_320.jpg")));

            JsonElement[] list = List(string.Format("UserName={0}&Number=10&StartIndex=1", userName));
            Assert.Equal(new[] { "one", "two" }, list.Select(p => p.GetProperty("ShortDescription").GetString()));
            // An uploaded photo is gathered from the uploader, so ThirdUserName equals UserName.
            Assert.Equal(userName, list[1].GetProperty("ThirdUserName").GetString());
            // IsLike comes back as the string "1", not as a JSON number or boolean, since
            // GetString would fail on those.
            Assert.Equal("1", list[1].GetProperty("IsLike").GetString());
            Assert.Equal(name + "_320.jpg", list[1].GetProperty("ThirdPhotoThumb").GetString());
            Assert.Equal(name + ".jpg", list[1].GetProperty("ThirdPhotoLarge").GetString());

            // Bytes that are not an image answer F:.
            Assert.StartsWith("F:", site.Post("UploadPhoto.ashx?UserName=" + userName, Encoding.UTF8.GetBytes("no image")));
        }

        [Fact]
        public void UserGatherThirdPhoto_ShowsOwnUploads_TheRelatedUsersUploads_OrAllGathered()
        {
            string star = SiteFixture.NewName("star");
            string fan = SiteFixture.NewName("fan");
            // star uploads s1 and s2, while fan uploads f1 and also gathers one of star's photos
            // as "gathered".
            Add(star, star, "s1");
            Add(star, star, "s2");
            Add(fan, fan, "f1");
            Add(fan, star, "gathered");
            // RelationShip=1 from fan to star links the two users for the filtered lists below.
            Assert.Equal("T", site.Get(string.Format("UserRelationshipEdit.aspx?UserName={0}&OtherUserName={1}&RelationShip=1", fan, star)));

            // Without RelationShip only fan's own uploads show, so "gathered", whose third user is
            // star, is left out. RelationShip=1 gives the related users' own uploads, and
            // RelationShip=2 gives every row fan gathered, own or not.
            Assert.Equal(new[] { "f1" }, Descriptions(string.Format("UserName={0}&Number=10&StartIndex=1", fan)));
            Assert.Equal(new[] { "s1", "s2" }, Descriptions(string.Format("UserName={0}&Number=10&StartIndex=1&RelationShip=1", fan)));
            Assert.Equal(new[] { "f1", "gathered" }, Descriptions(string.Format("UserName={0}&Number=10&StartIndex=1&RelationShip=2", fan)));
        }

        [Fact]
        public void UserGatherThirdPhoto_PageTwoHoldsTheNextRows_AsXmlByDefaultOrJson()
        {
            string userName = SiteFixture.NewName("page");
            Add(userName, userName, "p1");
            Add(userName, userName, "p2");
            Add(userName, userName, "p3");

            // StartIndex counts pages here: with Number=2, page 1 holds rows 1 and 2 and page 2
            // holds row 3.
            Assert.Equal(new[] { "p1", "p2" }, Descriptions(string.Format("UserName={0}&Number=2&StartIndex=1", userName)));
            Assert.Equal(new[] { "p3" }, Descriptions(string.Format("UserName={0}&Number=2&StartIndex=2", userName)));
            // Without Output=json the same page comes back as XML, holding only p3.
            string xml = site.Get(string.Format("UserGatherThirdPhoto.aspx?UserName={0}&Number=2&StartIndex=2", userName));
            Assert.StartsWith("<?xml", xml);
            Assert.Contains("<ShortDescription>p3</ShortDescription>", xml);
            Assert.DoesNotContain("p1", xml);
            // Without Number and StartIndex every row comes back.
            Assert.Equal(new[] { "p1", "p2", "p3" }, Descriptions("UserName=" + userName));
        }

        [Fact]
        public void UserGatherThirdPhotoEdit_UpdatesAndDeletesById_AndAnswersFWithoutCommandOrId()
        {
            string userName = SiteFixture.NewName("photoedit");
            Add(userName, userName, "a");
            Add(userName, userName, "b");
            JsonElement[] added = List(string.Format("UserName={0}&Number=10&StartIndex=1", userName));
            int[] ids = added.Select(p => p.GetProperty("Id").GetInt32()).ToArray();

            // Update addresses the row by UserGatherThirdPhotoId, and Delete needs only that id.
            Assert.Equal("T", site.Get(string.Format("UserGatherThirdPhotoEdit.aspx?Command=Update&UserGatherThirdPhotoId={0}&UserName={1}&ThirdUserName={1}&ShortDescription=changed", ids[0], userName)));
            Assert.Equal("T", site.Get("UserGatherThirdPhotoEdit.aspx?Command=Delete&UserGatherThirdPhotoId=" + ids[1]));
            Assert.Equal(new[] { "changed" }, Descriptions(string.Format("UserName={0}&Number=10&StartIndex=1", userName)));
            // CreatedTime of the updated row must survive the update unchanged, as read back by a
            // list without paging.
            Assert.Equal(added[0].GetProperty("CreatedTime").GetString(), List("UserName=" + userName)[0].GetProperty("CreatedTime").GetString());

            // A missing Command, Update without an id and Delete without an id all answer F.
            Assert.Equal("F", site.Get(string.Format("UserGatherThirdPhotoEdit.aspx?UserName={0}&ThirdUserName={0}", userName)));
            Assert.Equal("F", site.Get(string.Format("UserGatherThirdPhotoEdit.aspx?Command=Update&UserName={0}", userName)));
            Assert.Equal("F", site.Get("UserGatherThirdPhotoEdit.aspx?Command=Delete"));
        }

        [Fact]
        public void UserGatherThirdPhotoComment_ListsOnePhotosComments_OrAllOfTheUsersPhotos()
        {
            string userName = SiteFixture.NewName("photocomment");
            Add(userName, userName, "a");
            Add(userName, userName, "b");
            int[] ids = List(string.Format("UserName={0}&Number=10&StartIndex=1", userName)).Select(p => p.GetProperty("Id").GetInt32()).ToArray();
            foreach (int id in ids)
            {
                // One comment per photo, whose body names the photo's id so the lists below can
                // tell them apart.
                Assert.Equal("T", site.Get(string.Format("UserGatherThirdPhotoCommentEdit.aspx?Command=Add&UserGatherThirdPhotoId={0}&UserName=x&CommentBody=on{0}&IsRecommend=false&Score=3", id)));
            }

            // ThirdPhotoId lists one photo's comments, while Command=All with UserName lists those
            // on all of the user's photos.
            JsonElement comment = site.Json(string.Format("UserGatherThirdPhotoComment.aspx?ThirdPhotoId={0}&Output=json", ids[0])).EnumerateArray().Single();
            Assert.Equal("on" + ids[0], comment.GetProperty("CommentBody").GetString());
            Assert.Equal(3, comment.GetProperty("Score").GetInt32());
            // IsLike was not sent, yet it comes back true.
            Assert.True(comment.GetProperty("IsLike").GetBoolean());
            Assert.Equal(2, site.Json(string.Format("UserGatherThirdPhotoComment.aspx?Command=All&UserName={0}&Output=json", userName)).GetArrayLength());

            Assert.Equal("T", site.Get("UserGatherThirdPhotoCommentEdit.aspx?Command=Delete&UserGatherThirdPhotoCommentId=" + comment.GetProperty("Id").GetInt32()));
            // Once the only comment is gone this list answers an empty body rather than an empty
            // JSON array, so it is read with Get instead of Json.
            Assert.Equal("", site.Get(string.Format("UserGatherThirdPhotoComment.aspx?ThirdPhotoId={0}&Output=json", ids[0])));
            Assert.Equal("F", site.Get("UserGatherThirdPhotoCommentEdit.aspx?Command=Delete"));
        }
    }
}
