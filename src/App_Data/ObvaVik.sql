CREATE TABLE dbo.H_User (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    Password nvarchar(50),
    CreatedTime datetime,
    IsEffective bit,
    Birthday datetime,
    Sex nvarchar(10),
    Signature nvarchar(200)
);

CREATE TABLE dbo.H_UserContact (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    Email nvarchar(100),
    Phone1 nvarchar(50),
    Phone2 nvarchar(50),
    WeiBo nvarchar(100),
    WeiXin nvarchar(100),
    QQ nvarchar(50),
    Website nvarchar(200),
    HomeAddress nvarchar(200),
    Province nvarchar(50),
    City nvarchar(50),
    District nvarchar(50)
);

CREATE TABLE dbo.H_UserAvatar (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    Avatar nvarchar(200),
    AvatarLarge nvarchar(200),
    AvatarThumb nvarchar(200),
    CreatedTime datetime,
    IsUse bit,
    ViewCount int
);

CREATE TABLE dbo.H_UserAvatarComment (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserAvatarId int,
    CommentUserName nvarchar(50),
    CommentBody nvarchar(1000),
    CommentTime datetime,
    IsLike bit,
    IsRecommend bit,
    Score int
);

CREATE TABLE dbo.H_UserGatherThirdPhoto (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    ThirdUserName nvarchar(50),
    ThirdPhotoThumb nvarchar(200),
    ThirdPhotoLarge nvarchar(200),
    IsLike nvarchar(10),
    ShortDescription nvarchar(1000),
    CreatedTime datetime,
    ViewCount int
);

CREATE TABLE dbo.H_UserGatherThirdPhotoComment (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserGatherThirdPhotoId int,
    CommentUserName nvarchar(50),
    CommentBody nvarchar(1000),
    CommentTime datetime,
    IsLike bit,
    IsRecommend bit,
    Score int
);

CREATE TABLE dbo.H_UserRelationship (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50),
    OtherUserName nvarchar(50),
    RelationShip nvarchar(10),
    CreatedTime datetime
);
