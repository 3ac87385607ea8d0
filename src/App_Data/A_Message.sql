create table A_Message (
    id int identity(1,1) primary key,
    Title nvarchar(100),
    Contents nvarchar(2000),
    M_user nvarchar(50),
    M_Ip nvarchar(50),
    Reply nvarchar(2000),
    AddTime datetime,
    ReplyTime datetime
);
