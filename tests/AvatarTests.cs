/*
 * Drives the avatar pages of the running site over HTTP and checks what gets stored. It covers raw
 * JPEG uploads that write an original plus 40 and 80 pixel thumbnails, JSON-driven upload and
 * delete through UserAvatarEdit.aspx, and comment listing. Each test makes a fresh user name with
 * SiteFixture.NewName, so rows from other tests and earlier runs never mix in. Several checks read
 * back through Command=All to see every row and its IsUse flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Xunit;

namespace ObvaVik.WebAPI.Tests
{
    /// <summary>
    /// Joins the Site collection, so this class shares the one server started by SiteFixture and
    /// does not run in parallel with the other site tests.
    /// </summary>
    [Collection("Site")]
    public class AvatarTests
    {
        private readonly SiteFixture site;

        public AvatarTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The avatar object travels as JSON in the DataValue query field, escaped so that quotes
        /// and braces survive the URL.
        /// </summary>
        private string Edit(string command, object avatar)
        {
            return site.Get(string.Format("UserAvatarEdit.aspx?Command={0}&DataValue={1}", command, Uri.EscapeDataString(JsonSerializer.Serialize(avatar))));
        }

        private JsonElement[] All(string userName)
        {
            // Command=All returns every avatar row of the user as a JSON array, not just the one
            // in use.
            return site.Json(string.Format("UserAvatar.aspx?UserName={0}&Command=All&Output=json", userName)).EnumerateArray().ToArray();
        }

        [Fact]
        public void UploadAvatar_WritesTheThumbnails_AndPutsTheNewAvatarInUseAndTheOldOneOut()
        {
            string userName = SiteFixture.NewName("upload");
            byte[] photo = File.ReadAllBytes(Path.Combine(SiteFixture.Root, "tests", "photo.jpg"));
            // The same photo is uploaded twice, and the second upload must replace the first as
            // the avatar in use.
            string first = site.Post("UploadAvatar.ashx?UserName=" + userName, photo);
            string second = site.Post("UploadAvatar.ashx?UserName=" + userName, photo);
            // The answer is T: followed by the stored relative path, whose file name is all
            // digits.
            Assert.Matches(string.Format(@"^T:Upload/{0}/\d+\.jpg$", userName), first);
            Assert.Matches(string.Format(@"^T:Upload/{0}/\d+\.jpg$", userName), second);

            string name = Path.GetFileNameWithoutExtension(second);
            string folder = Path.Combine(SiteFixture.Root, "src", "Upload", userName);
            // The original is stored byte for byte, while the _40 and _80 files are square
            // thumbnails whose sizes are read back with JpegSize.
            Assert.Equal(photo, File.ReadAllBytes(Path.Combine(folder, name + ".jpg")));
            Assert.Equal(new[] { 40, 40 }, SiteFixture.JpegSize(Path.Combine(folder, name + "_40.jpg")));
            Assert.Equal(new[] { 80, 80 }, SiteFixture.JpegSize(Path.Combine(folder, name + "_80.jpg")));

            JsonElement inUse = site.Json(string.Format("UserAvatar.aspx?UserName={0}&Output=json", userName));
            // Avatar names the 40 pixel file, AvatarThumb the 80 pixel file and AvatarLarge the
            // original.
            Assert.Equal(name + "_40.jpg", inUse.GetProperty("Avatar").GetString());
            Assert.Equal(name + "_80.jpg", inUse.GetProperty("AvatarThumb").GetString());
            Assert.Equal(name + ".jpg", inUse.GetProperty("AvatarLarge").GetString());
            // Rows come in insertion order: the first upload is no longer in use and the second
            // is.
            Assert.Equal(new[] { false, true }, All(userName).Select(a => a.GetProperty("IsUse").GetBoolean()));

            // A body that is not an image answers F: and leaves the avatar in use unchanged.
            Assert.StartsWith("F:", site.Post("UploadAvatar.ashx?UserName=" + userName, Encoding.UTF8.GetBytes("no image")));
            Assert.Equal(name + "_40.jpg", site.Json(string.Format("UserAvatar.aspx?UserName={0}&Output=json", userName)).GetProperty("Avatar").GetString());
        }

        [Fact]
        public void UserAvatarEdit_UploadsAndDeletes_AndAnswersEForBadJsonAndFWithoutAvatar()
        {
            string userName = SiteFixture.NewName("edit");
            // Fields are given as file names; no files are written through this page.
            Assert.Equal("T", Edit("Upload", new { UserName = userName, Avatar = "a_40.jpg", AvatarThumb = "a_80.jpg", AvatarLarge = "a.jpg" }));
            Assert.Equal("T", Edit("Upload", new { UserName = userName, Avatar = "b_40.jpg", AvatarThumb = "b_80.jpg", AvatarLarge = "b.jpg" }));
            JsonElement inUse = site.Json(string.Format("UserAvatar.aspx?UserName={0}&Output=json", userName));
            Assert.Equal("b_80.jpg", inUse.GetProperty("AvatarThumb").GetString());
            Assert.Equal(new[] { "a_40.jpg", "b_40.jpg" }, All(userName).Select(a => a.GetProperty("Avatar").GetString()));
            Assert.Equal(new[] { false, true }, All(userName).Select(a => a.GetProperty("IsUse").GetBoolean()));

            Assert.Equal("T", Edit("Delete", new { Id = inUse.GetProperty("Id").GetInt32(), UserName = userName, Avatar = "b_40.jpg" }));
            Assert.Equal(new[] { "a_40.jpg" }, All(userName).Select(a => a.GetProperty("Avatar").GetString()));

            // A user name containing an apostrophe must still be accepted.
            Assert.Equal("T", Edit("Upload", new { UserName = "O'" + userName, Avatar = "a_40.jpg" }));
            // DataValue that is not JSON answers E, while JSON without an Avatar answers F.
            Assert.Equal("E", site.Get("UserAvatarEdit.aspx?Command=Upload&DataValue=nojson"));
            Assert.Equal("F", Edit("Upload", new { UserName = userName }));
        }

        [Fact]
        public void UserAvatarComment_ListsTheCommentsOnTheAvatarInUse_OrOnAllWithCommandAll()
        {
            string userName = SiteFixture.NewName("comment");
            Edit("Upload", new { UserName = userName, Avatar = "a_40.jpg" });
            Edit("Upload", new { UserName = userName, Avatar = "b_40.jpg" });
            // ids[0] is the older avatar and ids[1] the one in use.
            int[] ids = All(userName).Select(a => a.GetProperty("Id").GetInt32()).ToArray();
            Assert.Equal("T", site.Get(string.Format("UserAvatarCommentEdit.aspx?Command=Add&UserAvatarId={0}&CommentUserName=x&CommentBody=old&Score=1", ids[0])));
            Assert.Equal("T", site.Get(string.Format("UserAvatarCommentEdit.aspx?Command=Add&UserAvatarId={0}&CommentUserName=y&CommentBody=new&IsLike=false&IsRecommend=true&Score=4", ids[1])));

            // Without Command=All only comments on the avatar in use come back, so the comment on
            // the older avatar is left out.
            JsonElement comment = site.Json(string.Format("UserAvatarComment.aspx?UserName={0}&Output=json", userName)).EnumerateArray().Single();
            Assert.Equal("new", comment.GetProperty("CommentBody").GetString());
            Assert.Equal("y", comment.GetProperty("CommentUserName").GetString());
            Assert.False(comment.GetProperty("IsLike").GetBoolean());
            Assert.Equal(4, comment.GetProperty("Score").GetInt32());
            JsonElement[] all = site.Json(string.Format("UserAvatarComment.aspx?UserName={0}&Command=All&Output=json", userName)).EnumerateArray().ToArray();
            Assert.Equal(2, all.Length);
            // all[0] is the comment sent without IsLike or IsRecommend, so both of them come back
            // true.
            Assert.True(all[0].GetProperty("IsLike").GetBoolean() && all[0].GetProperty("IsRecommend").GetBoolean());

            // The comment is deleted by its own Id, after which the default list is an empty
            // array. Delete without an id answers F.
            Assert.Equal("T", site.Get("UserAvatarCommentEdit.aspx?Command=Delete&UserAvatarComment=" + comment.GetProperty("Id").GetInt32()));
            Assert.Equal(0, site.Json(string.Format("UserAvatarComment.aspx?UserName={0}&Output=json", userName)).GetArrayLength());
            Assert.Equal("F", site.Get("UserAvatarCommentEdit.aspx?Command=Delete"));
        }
    }
}
