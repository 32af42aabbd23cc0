-- QCHAT2010v4_Web 数据库结构（SQL Server T-SQL），及程序运行所需的基础数据
create table Q_Host_Class (
    hid int identity(1,1) primary key,
    hostTitel nvarchar(50) not null
);
create table Q_ServerSet (
    sid int identity(1,1) primary key,
    cpsbd float not null default 0,
    sktime int not null default 0,
    money_vip0 float not null default 0,
    money_vip1 float not null default 0,
    money_vip2 float not null default 0,
    money_vip3 float not null default 0,
    vip1days int not null default 0,
    vip2days int not null default 0,
    vip3days int not null default 0,
    stopip nvarchar(500) not null default '',
    onezfID nvarchar(50) not null default '',
    onezfMD5 nvarchar(50) not null default ''
);
create table Q_member_info (
    manid nvarchar(50) primary key,
    passwd nvarchar(50) not null,
    nickname nvarchar(50) not null default '',
    Qlevle int not null default 1,
    hostid int not null default 1,
    uid int not null default 0,
    Regdate datetime not null default (getdate()),
    lastlogindate datetime null,
    loginip nvarchar(50) not null default '',
    isstop int not null default 0,
    freekui int not null default 0,
    freekuitime datetime null,
    freelove int not null default 0,
    freelovetime datetime null
);
create table Q_member_balance (
    manid nvarchar(50) primary key,
    remainPoint int not null default 0,
    paytype int not null default 0,
    payover datetime null
);
create table Q_Order_class (
    cid nvarchar(10) primary key,
    ctitle nvarchar(50) not null
);
create table Q_Order (
    orderid nvarchar(50) primary key,
    manid nvarchar(50) not null,
    orderamount float not null default 0,
    dealAmount int not null default 0,
    cid nvarchar(10) not null default '',
    paytype int not null default 0,
    payip nvarchar(50) not null default '',
    vipgirl nvarchar(50) not null default '',
    payStatus int not null default 1,
    ordertime datetime not null default (getdate()),
    dealId nvarchar(50) not null default ''
);
create table Q_man_buy (
    qid int identity(1,1) primary key,
    manid nvarchar(50) not null,
    orderby nvarchar(50) not null default '',
    point int not null default 0,
    paymoney float not null default 0,
    payFinishDate datetime not null default (getdate()),
    isstop int not null default 0
);
create table Q_Union (
    uid int identity(1,1) primary key,
    account nvarchar(50) not null,
    password nvarchar(50) not null,
    email nvarchar(100) not null default '',
    regtime datetime not null default (getdate()),
    isstop int not null default 1,
    lasttime datetime null,
    lastip nvarchar(50) not null default '',
    logsum int not null default 0,
    isuid int not null default 0,
    qq nvarchar(20) not null default '',
    bank nvarchar(50) not null default '',
    bankcard nvarchar(50) not null default '',
    bankname nvarchar(50) not null default '',
    tel nvarchar(50) not null default '',
    Alipay nvarchar(100) not null default '',
    website nvarchar(100) not null default '',
    webDomain nvarchar(100) not null default '',
    hostid int not null default 1,
    isManager nvarchar(50) not null default ''
);
create table Q_Union_Billing (
    bid int identity(1,1) primary key,
    uid int not null,
    account nvarchar(50) not null default '',
    bpmoney float not null default 0,
    bdmoney float not null default 0,
    btimeadd datetime not null default (getdate()),
    btimeover datetime null,
    bzt int not null default 0,
    babout nvarchar(200) not null default '',
    isClear int not null default 0
);
create table Q_Union_News (
    qid int identity(1,1) primary key,
    qtitle nvarchar(100) not null,
    qbody nvarchar(max) not null default '',
    qtime datetime not null default (getdate()),
    qhit int not null default 0,
    hostid int not null default 1
);
create table Q_Message (
    pid int identity(1,1) primary key,
    body nvarchar(500) not null default '',
    manname nvarchar(50) not null default '',
    rebody nvarchar(500) not null default '',
    girlname nvarchar(50) not null default '',
    isstop int not null default 0,
    ptime datetime not null default (getdate())
);
create table Q_Chat_Type (
    chatType int primary key,
    typeName nvarchar(50) not null
);
create table Q_chat_log (
    chatid int identity(1,1) primary key,
    girlid nvarchar(50) not null,
    manid nvarchar(50) not null,
    presentPoint int not null default 0,
    chatType int not null,
    operationDate datetime not null default (getdate()),
    isstop int not null default 0
);
create table Q_GirlManager (
    gid int identity(1,1) primary key,
    account nvarchar(50) not null,
    password nvarchar(50) not null,
    isstop int not null default 0,
    lasttime datetime null,
    lastip nvarchar(50) not null default '',
    logsum int not null default 0
);
create table Q_girl_info (
    gid int identity(1,1) primary key,
    girlid nvarchar(50) not null,
    isManager int not null default 0,
    welcome nvarchar(200) not null default '',
    girlbank nvarchar(100) not null default '',
    codot nvarchar(50) not null default '0&0&0',
    duidot int not null default 0
);
create table Q_girl_AtoRMB (
    qid int identity(1,1) primary key,
    manid nvarchar(50) not null,
    point int not null default 0,
    RMB float not null default 0,
    body nvarchar(200) not null default '',
    paydate datetime not null default (getdate()),
    ezt int not null default 0,
    isstop int not null default 0
);
create table Q_Manager (
    account nvarchar(50) primary key,
    password nvarchar(50) not null,
    isstop int not null default 0,
    hostid int not null default 1,
    regtime datetime not null default (getdate()),
    lasttime datetime null,
    logsum int not null default 0
);
create table Q_Admin (
    aid int identity(1,1) primary key,
    account nvarchar(50) not null,
    password nvarchar(50) not null,
    lasttime datetime null,
    lastip nvarchar(50) not null default '',
    logsum int not null default 0
);
create table QC_Help (
    eid int identity(1,1) primary key,
    etitle nvarchar(100) not null,
    etype nvarchar(20) not null default '',
    eyes int not null default 1,
    etime datetime not null default (getdate()),
    hostid int not null default 1
);

-- 基础数据
insert into Q_Host_Class (hostTitel) values ('主站');
insert into Q_ServerSet (cpsbd,sktime,money_vip0,money_vip1,money_vip2,money_vip3,vip1days,vip2days,vip3days,stopip,onezfID,onezfMD5)
    values (0.1,30,10,100,300,500,365,365,365,'','','');
insert into Q_Order_class (cid,ctitle) values ('3000','充值10元');
insert into Q_Order_class (cid,ctitle) values ('3001','充值20元');
insert into Q_Order_class (cid,ctitle) values ('3002','充值50元');
insert into Q_Order_class (cid,ctitle) values ('3003','充值100元');
insert into Q_Order_class (cid,ctitle) values ('3004','VIP包年');
insert into Q_Order_class (cid,ctitle) values ('3005','富豪包年');
insert into Q_Order_class (cid,ctitle) values ('3006','超级富豪包年');
insert into Q_Chat_Type (chatType,typeName) values (1,'文字');
insert into Q_Chat_Type (chatType,typeName) values (2,'语音');
insert into Q_Chat_Type (chatType,typeName) values (3,'视频');
insert into Q_Chat_Type (chatType,typeName) values (4,'送鲜花');
insert into Q_Chat_Type (chatType,typeName) values (5,'送礼物');
insert into Q_Chat_Type (chatType,typeName) values (12,'兑点');
-- 首个管理员 admin / admin888（密码为 MD5(MD5(密码)+SALT_PLACEHOLDER)）
insert into Q_Admin (account,password) values ('admin','df275f42d7ae526a83e62b316de1cc07');
