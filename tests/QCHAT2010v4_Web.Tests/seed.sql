-- 测试数据：会员密码都是 pass123（MD5(MD5(密码)+QJH_2009_1.01)）
update Q_ServerSet set onezfID='10001',onezfMD5='onezfkey',stopip='127.0.0.9|';
insert into Q_member_info (manid,passwd,nickname,Qlevle) values ('tom','462f7c2fe989796a9dab1ab9fa19c6e4','汤姆',1);
insert into Q_member_balance (manid,remainPoint) values ('tom',50);
insert into Q_member_info (manid,passwd,nickname,Qlevle) values ('oldvip','462f7c2fe989796a9dab1ab9fa19c6e4','老会员',3);
insert into Q_member_balance (manid,remainPoint,payover) values ('oldvip',0,'2011-07-21 5:00:00');
insert into Q_member_info (manid,passwd,nickname,Qlevle) values ('payer','462f7c2fe989796a9dab1ab9fa19c6e4','付款人',1);
insert into Q_member_balance (manid,remainPoint) values ('payer',0);
insert into Q_member_info (manid,passwd,nickname,Qlevle) values ('pwduser','462f7c2fe989796a9dab1ab9fa19c6e4','改密',1);
insert into Q_member_balance (manid,remainPoint) values ('pwduser',0);
insert into Q_member_info (manid,passwd,nickname,Qlevle,freekui,freekuitime,freelove,freelovetime) values ('rich','462f7c2fe989796a9dab1ab9fa19c6e4','富豪',4,0,'2011-01-01',0,'2011-01-01');
insert into Q_member_info (manid,passwd,nickname,Qlevle,freekui,freekuitime,freelove,freelovetime) values ('superrich','462f7c2fe989796a9dab1ab9fa19c6e4','超级富豪',5,0,'2011-01-01',0,'2011-01-01');
insert into Q_member_info (manid,passwd,nickname,Qlevle) values ('girl1','462f7c2fe989796a9dab1ab9fa19c6e4','主播一',6);
insert into Q_member_balance (manid,remainPoint) values ('girl1',20000);
insert into Q_girl_info (girlid,isManager,welcome,girlbank,codot,duidot) values ('girl1',1,'欢迎光临','工商银行','10&20&30',5000);
