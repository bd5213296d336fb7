-- Seed of the back-office stand-in (stubs/BackOffice): BackOffice.exe makes its data file from this
-- script when the file is absent. The master-data tables carry the till's table names and columns
-- (the download answers them as they are); the bo_* tables are the stand-in's own and never leave it.
-- Passwords and codes are kept as MD5 (upper-case hex), as the till sends them: store account demo /
-- verification code 888888, cashier 1001 / 123456, member 13800000001 (card 880001) / pay password
-- 666666. The remote door account door01 / door123 is kept as sent (plain).

-- ===== master data (downloaded by the till's InitBLL through /pos/DownloadData) =====
create table tb_shop ( id varchar(40) primary key, id_masteruser varchar(40), bm varchar(40), mc nvarchar(100), id_shop_ps varchar(40), phone varchar(40), address nvarchar(200), flag_state int, flag_delete int, nlast bigint );
create table tb_user ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), username varchar(60), name nvarchar(60), password varchar(100), phone varchar(40), qxm varchar(60), bm varchar(40), flag_state int, flag_delete int, nlast bigint );
create table tb_user_role ( id varchar(40) primary key, id_masteruser varchar(40), id_user varchar(40), id_role varchar(40), flag_delete int, nlast bigint );
create table tb_role_pos_function ( id varchar(40) primary key, id_masteruser varchar(40), id_role varchar(40), id_pos_function varchar(40), flag_use int, maxvalue decimal(28,7), minvalue decimal(28,7), flag_delete int, nlast bigint );
create table tb_pos_function ( id varchar(40) primary key, bm varchar(60), mc nvarchar(100), version varchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint );
create table tb_role_dataauthority ( id varchar(40) primary key, id_masteruser varchar(40), id_role varchar(40), bm varchar(60), flag_lx int, flag_delete int, nlast bigint );
create table tb_spfl ( id varchar(40) primary key, id_masteruser varchar(40), id_father varchar(40), bm varchar(40), mc nvarchar(100), path varchar(500), sort_id int, flag_noprintzl int, flag_delete int, nlast bigint );
create table tb_shopsp ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), id_sp varchar(40), id_xtsp varchar(40), id_kcsp varchar(40), id_spfl varchar(40), bm varchar(40), mc nvarchar(100), barcode varchar(60), dw nvarchar(20), dj_jh decimal(28,7), dj_ls decimal(28,7), dj_hy decimal(28,7), dj_hy1 decimal(28,7), dj_hy2 decimal(28,7), dj_hy3 decimal(28,7), flag_czfs int, flag_state int, flag_nojf int, flag_nozk int, bz nvarchar(500), flag_tj int, flag_delete int, nlast bigint );
create table tb_sp_barcode ( id varchar(40) primary key, id_masteruser varchar(40), id_sp varchar(40), barcode varchar(60), flag_delete int, nlast bigint );
create table tb_pay ( id varchar(40) primary key, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint );
create table tb_pay_config ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), shop_code varchar(40), flag_type int, parmcode varchar(60), parmname nvarchar(60), parmvalue varchar(500), flag_delete int, nlast bigint );
create table ts_parm ( id varchar(40) primary key, id_masteruser varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint );
create table ts_parm_shop ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint );
create table ts_parm_terrace ( id varchar(40) primary key, parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint );
create table ts_parm_pos ( id_masteruser varchar(40), id varchar(40) primary key, id_shop varchar(40), version varchar(60), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), flag_editstyle int, flag_type int, flag_allowedit int, sort_id int, regex varchar(200), isvisible int, flag_updatetype int, flag_control_edit int, nlast bigint );
create table tb_hyfl ( id varchar(40) primary key, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_yhlx int, zk decimal(28,7), hy_nbjf decimal(28,7), flag_delete int, nlast bigint );
create table tb_hy ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), membercard varchar(60), wxmembercard varchar(60), phone varchar(40), name nvarchar(60), flag_sex int, flag_nl int, birthday datetime, flag_yhlx int, zk decimal(28,7), flag_jf int, flag_cz int, rq_b varchar(30), rq_e varchar(30), flag_stop int, flag_delete int, nlast bigint );
create table tb_hy_jfrule ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), style varchar(20), id_object varchar(40), je decimal(28,7), jf decimal(28,7), je_min decimal(28,7), je_cx decimal(28,7), flag_jf int, flag_cxjf int, flag_digitlx int, day_b varchar(30), day_e varchar(30), flag_delete int, nlast bigint );
create table tb_promote ( id varchar(40) primary key, id_masteruser varchar(40), id_bill varchar(40), dh varchar(60), rulename nvarchar(100), xh int, style varchar(20), preferential varchar(20), id_object varchar(40), id_hyfl varchar(40), condition_1 decimal(28,7), result_1 decimal(28,7), result_2 decimal(28,7), id_object_largess varchar(40), day_b varchar(30), day_e varchar(30), time_b varchar(30), time_e varchar(30), flag_stop int, flag_delete int, nlast bigint );
create table tb_promote_shop ( id varchar(40) primary key, id_masteruser varchar(40), id_bill varchar(40), id_shop varchar(40), flag_delete int, nlast bigint );
create table tb_advert ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), mc nvarchar(100), filename nvarchar(200), flag_type int, flag int, rq_play_b varchar(30), rq_play_e varchar(30), sj_play_b varchar(30), sj_play_e varchar(30), sort_id int, flag_delete int, nlast bigint );

insert into tb_shop values ('SH001', 'MU001', '001', '演示自助便利店', 'SH001', '021-00000000', '演示路1号', 1, 0, 1);

-- cashier 1001 / 123456; role R01 may cancel a sale (40) and delete a line (75)
insert into tb_user values ('U001', 'MU001', 'SH001', '1001', '自助收银员', 'E10ADC3949BA59ABBE56E057F20F883E', '13900000001', '9999', '1001', 1, 0, 1);
insert into tb_user_role values ('UR001', 'MU001', 'U001', 'R01', 0, 1);
insert into tb_pos_function values ('PF40', '40', '取消交易', '1', 1, 0, 40, 0, 1), ('PF75', '75', '删除商品', '1', 1, 0, 75, 0, 1);
insert into tb_role_pos_function values ('RPF40', 'MU001', 'R01', 'PF40', 1, 0, 0, 0, 1), ('RPF75', 'MU001', 'R01', 'PF75', 1, 0, 0, 0, 1);

insert into tb_spfl values ('SPFL01', 'MU001', '0', '01', '饮料', '/SPFL01/', 1, 0, 0, 1),
('SPFL02', 'MU001', '0', '02', '零食', '/SPFL02/', 2, 0, 0, 1),
('SPFL03', 'MU001', '0', '03', '生鲜', '/SPFL03/', 3, 0, 0, 1);

-- goods (flag_czfs 1 = sold by weight; its bm 10001 is what a scale barcode carries)
insert into tb_shopsp values
('SSP001', 'MU001', 'SH001', 'SP001', 'SP001', 'SP001', 'SPFL01', '00001', '可口可乐330ml', '6901000000011', '罐', 2.00, 3.00, 2.80, 2.80, 2.70, 2.60, 0, 1, 0, 0, '', 0, 0, 1),
('SSP002', 'MU001', 'SH001', 'SP002', 'SP002', 'SP002', 'SPFL01', '00002', '矿泉水550ml', '6901000000028', '瓶', 1.00, 2.00, 1.90, 1.90, 1.80, 1.70, 0, 1, 0, 0, '', 0, 0, 1),
('SSP003', 'MU001', 'SH001', 'SP003', 'SP003', 'SP003', 'SPFL02', '00003', '原味薯片70g', '6901000000035', '袋', 5.00, 7.50, 7.00, 7.00, 6.80, 6.50, 0, 1, 0, 0, '', 0, 0, 1),
('SSP004', 'MU001', 'SH001', 'SP004', 'SP004', 'SP004', 'SPFL02', '00004', '薄荷口香糖', '6901000000042', '条', 1.00, 1.50, 1.50, 1.50, 1.50, 1.50, 0, 1, 0, 0, '', 0, 0, 1),
('SSP005', 'MU001', 'SH001', 'SP005', 'SP005', 'SP005', 'SPFL03', '10001', '红富士苹果(称重)', '10001', 'kg', 6.00, 9.80, 9.50, 9.50, 9.30, 9.00, 1, 1, 0, 0, '', 0, 0, 1),
('SSP006', 'MU001', 'SH001', 'SP006', 'SP006', 'SP006', 'SPFL02', '00006', '小购物袋', '6901000000066', '个', 0.10, 0.20, 0.20, 0.20, 0.20, 0.20, 0, 1, 0, 0, '', 0, 0, 1),
('SSP007', 'MU001', 'SH001', 'SP007', 'SP007', 'SP007', 'SPFL02', '00007', '中购物袋', '6901000000073', '个', 0.10, 0.30, 0.30, 0.30, 0.30, 0.30, 0, 1, 0, 0, '', 0, 0, 1);
-- a second barcode of the cola (old packaging)
insert into tb_sp_barcode values ('SPB001', 'MU001', 'SP001', '6901000000059', 0, 1);

-- pay methods (flag_type 3 stored value, 4 Alipay, 5 WeChat, 10 UnionPay) and their config
insert into tb_pay values ('PAY03', 'MU001', '03', '储值卡', 3, 0, 3, 0, 1), ('PAY04', 'MU001', '04', '支付宝', 4, 0, 4, 0, 1),
('PAY05', 'MU001', '05', '微信', 5, 0, 5, 0, 1), ('PAY10', 'MU001', '10', '云闪付', 10, 0, 10, 0, 1),
('PAY11', 'MU001', '11', '微信刷脸', 11, 0, 11, 0, 1);
insert into tb_pay_config values
('PC401', 'MU001', 'SH001', '001', 4, 'pay_alipay_is_use', '启用支付宝', '1', 0, 1),
('PC402', 'MU001', 'SH001', '001', 4, 'pay_alipay_partner', '支付宝商户号', '2088000000000001', 0, 1),
('PC403', 'MU001', 'SH001', '001', 4, 'pay_alipay_store_id', '支付宝门店号', '001', 0, 1),
('PC501', 'MU001', 'SH001', '001', 5, 'pay_wx_is_use', '启用微信', '1', 0, 1),
('PC502', 'MU001', 'SH001', '001', 5, 'pay_wx_mch_id_child', '微信子商户号', '1600000001', 0, 1),
('PC503', 'MU001', 'SH001', '001', 5, 'pay_wx_mch_id_face', '微信刷脸子商户号', '1600000001', 0, 1),
('PC504', 'MU001', 'SH001', '001', 5, 'pay_wx_store_id', '微信门店号', '001', 0, 1),
('PC1001', 'MU001', 'SH001', '001', 10, 'pay_union_is_use', '启用云闪付', '1', 0, 1),
('PC1002', 'MU001', 'SH001', '001', 10, 'pay_union_mch_id', '云闪付商户号', '898000000000001', 0, 1),
('PC1003', 'MU001', 'SH001', '001', 10, 'pay_union_store_id', '云闪付门店号', '001', 0, 1);

-- parameters: digits, pricing mode (hy_cx_select 1 member price without promotion, 2 promotion
-- first, 3 both), rounding (ts_parm_pos pos_ml 0 none, 1 jiao, 2 fen, 3/4 rounded, 5/6 below half)
insert into ts_parm values ('PM01', 'MU001', 'je_digit', '金额小数位', '2', '', 1, 1), ('PM02', 'MU001', 'dj_digit', '单价小数位', '2', '', 2, 1),
('PM03', 'MU001', 'sl_digit', '数量小数位', '3', '', 3, 1), ('PM04', 'MU001', 'zk_digit', '折扣小数位', '2', '', 4, 1),
('PM05', 'MU001', 'hy_cx_select', '会员价与促销', '3', '', 5, 1);
insert into ts_parm_shop values ('PS01', 'MU001', '0', 'iskt_self_opendoor', '自助开门', '0', '', 1, 1),
('PS02', 'MU001', '0', 'zzjxgwd', '小购物袋', '6901000000066', '', 2, 1), ('PS03', 'MU001', '0', 'zzjzgwd', '中购物袋', '6901000000073', '', 3, 1);
-- the till's own version: SysUpdateBLL's start-up check finds no update once the data is down
insert into ts_parm_terrace values ('PT01', 'selfcash_version', '自助收银版本', '1.0.0.0', '', 1, 1);
insert into ts_parm_pos values ('MU001', 'PP01', 'SH001', '1', 'pos_ml', '抹零方式', '0', '', 0, 0, 1, 1, '', 1, 0, 0, 1);

-- member class (flag_yhlx 2 = member price dj_hy), member, points rule (1 point a yuan, whole points: flag_digitlx 4)
insert into tb_hyfl values ('HF01', 'MU001', '01', '普通会员', 2, 1, 1, 0, 1);
insert into tb_hy values ('HY001', 'MU001', 'SH001', 'HF01', '880001', '', '13800000001', '张三', 1, 0, '1990-05-20 00:00:00', 2, 1, 1, 1, '2020-01-01', '2099-12-31', 0, 0, 1);
insert into tb_hy_jfrule values ('JF01', 'MU001', 'SH001', 'HF01', 'bill', '', 1, 1, 0, 0, 1, 0, 4, '2020-01-01', '2099-12-31', 0, 1);

-- promotions: water at 1.50 (special price); buy 2 crisps, take 1 chewing gum free (gift)
insert into tb_promote values
('PR001', 'MU001', 'CX001', 'CX001', '矿泉水特价1.5元', 1, 'dp', 'tj', 'SP002', '0', 0, 1.50, 0, '', '2020-01-01', '2099-12-31', '00:00:00', '23:59:59', 0, 0, 1),
('PR002', 'MU001', 'CX002', 'CX002', '买2袋薯片送口香糖1条', 1, 'dp', 'zs', 'SP003', '0', 2, 0, 1, 'SP004', '2020-01-01', '2099-12-31', '00:00:00', '23:59:59', 0, 0, 1);
insert into tb_promote_shop values ('PRS001', 'MU001', 'CX001', 'SH001', 0, 1), ('PRS002', 'MU001', 'CX002', '0', 0, 1);

-- advert of the self-checkout welcome screen (flag_type 1, flag 0 = in use; the file under Advert\)
insert into tb_advert values ('AD001', 'MU001', '0', '欢迎光临', 'welcome.mp4', 1, 0, '2020-01-01 00:00:00', '2099-12-31 23:59:59', '00:00:00', '23:59:59', 1, 0, 1);

-- ===== the stand-in's own data =====
-- store accounts (ShopRegister: username + MD5 of the verification code; ThirdLogin: the same
-- account's code or a cashier's password) and the shops' sign-in data (ticket signs the POS calls)
create table bo_account ( username varchar(60) primary key, yzm varchar(40), id_masteruser varchar(40), id_shop varchar(40), id_user varchar(40) );
create table bo_shop ( id varchar(40) primary key, id_shop_master varchar(40), id_cyuser varchar(40), ticket varchar(60), discern_no varchar(20), init_date varchar(30), version varchar(20) );
insert into bo_account values ('demo', '21218CCA77804D2BA1922C33E0151105', 'MU001', 'SH001', 'U001');
insert into bo_shop values ('SH001', 'SH001', 'CY001', 'TICKET-SH001-7F3A9C', '01', '2020-01-01 00:00:00', '1');
-- registered terminals (LszdRegister; GetPosLszd answers flag_stop)
create table bo_lszd ( id varchar(40) primary key, id_masteruser varchar(40), id_shop varchar(40), mac varchar(60), app_type varchar(20), computer varchar(100), os varchar(40), osversion varchar(100), flag_type varchar(20), discern_no varchar(20), flag_stop int, rq_create varchar(30) );
-- receipt templates (PrintTplService, by type)
create table bo_print_template ( Id varchar(40) primary key, id_masteruser varchar(40), type varchar(10), Size int, Attribute text, Count int, Sleep int, Blank int );
insert into bo_print_template values ('100', 'MU001', '7', 80, '[{"rows":[{"blankNumber":0,"showLine":false,"components":[{"type":"text","isShow":true,"placeholder":"#{shop_name}","value":"门店名称","label":"门店名称","user_label":"","valueStyle":{"fontSize":"2","align":"center","fontWeight":"bold"}}]},{"blankNumber":0,"showLine":false,"components":[{"type":"text","isShow":true,"placeholder":"#{dh}","value":"订单号","label":"订单号","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{rq}","value":"时间","label":"时间","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{syy}","value":"收银员","label":"收银员","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}}]},{"blankNumber":0,"showLine":true,"components":[{"type":"gridShowChildren","isShow":true,"thead":{"tableRowSet":[{"columnSet":[{"isShow":true,"value":"品名","width":"40","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"isShow":true,"value":"数量","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}},{"isShow":true,"value":"单价","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}},{"isShow":true,"value":"金额","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}}]}]},"tbody":{"tableRowSet":[{"columnSet":[{"isShow":true,"placeholder":"#{good_name}","label":"品名","value":"","width":"40","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"isShow":true,"placeholder":"#{sl}","label":"数量","value":"","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}},{"isShow":true,"placeholder":"#{dj}","label":"单价","value":"","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}},{"isShow":true,"placeholder":"#{je}","label":"金额","value":"","width":"20","valueStyle":{"fontSize":"1","align":"right","fontWeight":""}}]}]}}]},{"blankNumber":0,"showLine":true,"components":[{"type":"text","isShow":true,"placeholder":"#{sl_total}","value":"数量合计","label":"数量合计","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{je_total}","value":"金额合计","label":"金额合计","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{je_yh}","value":"优惠","label":"优惠","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{je_ys}","value":"应收","label":"应收","user_label":"","valueStyle":{"fontSize":"2","align":"left","fontWeight":"bold"}},{"type":"text","isShow":true,"placeholder":"#{hy_name}","value":"会员姓名","label":"会员姓名","user_label":"","ischeck":true,"valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{hy_phone}","value":"会员手机","label":"会员手机","user_label":"","ischeck":true,"valueStyle":{"fontSize":"1","align":"left","fontWeight":""}},{"type":"text","isShow":true,"placeholder":"#{je_qm_czk}","value":"储值余额","label":"储值余额","user_label":"","valueStyle":{"fontSize":"1","align":"left","fontWeight":""}}]}]}]', 1, 0, 3);
-- verification messages that PhoneVerify sends
create table bo_sms ( id integer primary key autoincrement, id_shop varchar(40), phone varchar(40), content nvarchar(200), rq varchar(30) );

-- member service: the master's APPID/APPKEY (GetMemberSysInfo), accounts (pay password, balance,
-- points), their ledger, recharge rules and parameters, WeChat template messages
create table bo_member_app ( id_masteruser varchar(40) primary key, appid varchar(60), appkey varchar(60) );
insert into bo_member_app values ('MU001', 'APP-MU001', 'KEY-MU001-5D21E8');
create table bo_hy_account ( id_hy varchar(40) primary key, password varchar(40), je_qm decimal(28,7), je_qm_zs decimal(28,7), jf_qm decimal(28,7) );
insert into bo_hy_account values ('HY001', 'F379EAF3C831B04DE153469D1BEC345E', 200, 0, 100);
create table bo_hy_flow ( id varchar(40) primary key, id_hy varchar(40), kind varchar(20), dh varchar(60), id_bill varchar(40), id_shop varchar(40), je decimal(28,7), je_zs decimal(28,7), jf decimal(28,7), rq varchar(30) );
create table bo_hy_czrule ( id varchar(40) primary key, id_masteruser varchar(40), je decimal(28,7), je_zs decimal(28,7) );
insert into bo_hy_czrule values ('CZ01', 'MU001', 100, 10), ('CZ02', 'MU001', 200, 30);
create table bo_hy_parm ( id_masteruser varchar(40), code varchar(60), value varchar(200), primary key (id_masteruser, code) );
insert into bo_hy_parm values ('MU001', 'hy_czje_select', '50,100,200');
create table bo_wx_msg ( id integer primary key autoincrement, appid varchar(60), shopName nvarchar(100), json_param text, rq varchar(30) );

-- bill uploads (MQDataService/Send)
create table bo_bill_upload ( id integer primary key autoincrement, pkg_id varchar(60), mode varchar(20), length int, body blob, rq varchar(30) );

-- pay gateway: orders seen, and the orders/codes that a test marked paid (/test/setpaid)
create table bo_pay_order ( out_trade_no varchar(64) primary key, method varchar(20), mch_id varchar(40), auth_code varchar(128), total_fee int, refund_fee int, paid int, transaction_id varchar(64), rq varchar(30) );
create table bo_pay_mark ( code varchar(128) primary key, rq varchar(30) );

-- partner API "frxs": its users and the orders it received
create table bo_frxs_user ( userName varchar(60) primary key, staffCode varchar(60), storeSysCode varchar(60), id_shop varchar(40), token varchar(64) );
insert into bo_frxs_user values ('frxs01', 'S001', 'FRXS-STORE-001', 'SH001', null);
create table bo_frxs_order ( salesNo varchar(64) primary key, body text, rq varchar(30) );

-- door services: the remote door's account, and each door request
create table bo_door_account ( account varchar(60) primary key, pwd varchar(60), storelogo varchar(60), stroeName nvarchar(100), key varchar(60), fixedValue varchar(200) );
insert into bo_door_account values ('door01', 'door123', 'STORE-001', '演示自助便利店', 'DOORKEY-001', 'FIXED-001');
create table bo_door_log ( id integer primary key autoincrement, kind varchar(40), id_shop varchar(40), detail text, rq varchar(30) );
