-- 公共库 (FlagDbType 公共库 = POS = SQLLite = 1): Data\yposmain.db
-- The till's master data (tb_*) and settings (ts_*). The tables that InitBLL fills from the back
-- office have a <table>_tmp copy with the same columns (rows land there first, then replace the
-- rows of <table> with the same id); ts_project_receive lists them in download order.
-- DbUpdateBLL.UpdateSqlBySelf adds later columns itself, so they are not here: tb_shopsp(_tmp)
-- dj_hy1, dj_tj, rq_tj_b, rq_tj_e, dj_tj_hy, rq_tj_hy_b, rq_tj_hy_e, flag_tj, dh_tj;
-- tb_hy_jfrule(_tmp) je_cx; tb_spfl(_tmp) flag_noprintzl; tb_user(_tmp) qxm.

-- 本地设置 (key/value, written at run time)
create table ts_local ( bm varchar(50) NOT NULL, value varchar(500), constraint pk_ts_local primary key (bm) );

-- 下载数据的表 (InitBLL)
create table ts_project_receive ( table_name varchar(50) NOT NULL, table_mc nvarchar(50), ex_sql varchar(500), im_column varchar(500), im_from varchar(50), im_filter varchar(200), link_table varchar(50), update_table varchar(50), sort_id int, constraint pk_ts_project_receive primary key (table_name) );

-- 上传数据的表 (EDI's MainDbDAL.GetProjectSend: the bill tables copied into the middle database)
create table ts_project_send ( table_name varchar(50) NOT NULL, table_mc nvarchar(50), sort_id int, constraint pk_ts_project_send primary key (table_name) );

-- 门店
create table tb_shop ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(100), id_shop_ps varchar(40), phone varchar(40), address nvarchar(200), flag_state int, flag_delete int, nlast bigint, constraint pk_tb_shop primary key (id) );
create table tb_shop_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(100), id_shop_ps varchar(40), phone varchar(40), address nvarchar(200), flag_state int, flag_delete int, nlast bigint, constraint pk_tb_shop_tmp primary key (id) );

-- 用户与角色
create table tb_user ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), username varchar(60), name nvarchar(60), password varchar(100), phone varchar(40), flag_state int, flag_delete int, nlast bigint, constraint pk_tb_user primary key (id) );
create table tb_user_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), username varchar(60), name nvarchar(60), password varchar(100), phone varchar(40), flag_state int, flag_delete int, nlast bigint, constraint pk_tb_user_tmp primary key (id) );
create table tb_user_role ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_user varchar(40), id_role varchar(40), flag_delete int, nlast bigint, constraint pk_tb_user_role primary key (id) );
create table tb_user_role_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_user varchar(40), id_role varchar(40), flag_delete int, nlast bigint, constraint pk_tb_user_role_tmp primary key (id) );
create table tb_role_pos_function ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_role varchar(40), id_pos_function varchar(40), flag_use int, maxvalue decimal(28,7), minvalue decimal(28,7), flag_delete int, nlast bigint, constraint pk_tb_role_pos_function primary key (id) );
create table tb_role_pos_function_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_role varchar(40), id_pos_function varchar(40), flag_use int, maxvalue decimal(28,7), minvalue decimal(28,7), flag_delete int, nlast bigint, constraint pk_tb_role_pos_function_tmp primary key (id) );
create table tb_pos_function ( id varchar(40) NOT NULL, bm varchar(60), mc nvarchar(100), version varchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint, constraint pk_tb_pos_function primary key (id) );
create table tb_pos_function_tmp ( id varchar(40) NOT NULL, bm varchar(60), mc nvarchar(100), version varchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint, constraint pk_tb_pos_function_tmp primary key (id) );
create table tb_role_dataauthority ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_role varchar(40), bm varchar(60), flag_lx int, flag_delete int, nlast bigint, constraint pk_tb_role_dataauthority primary key (id) );
create table tb_role_dataauthority_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_role varchar(40), bm varchar(60), flag_lx int, flag_delete int, nlast bigint, constraint pk_tb_role_dataauthority_tmp primary key (id) );

-- 商品分类、商品、条码
create table tb_spfl ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_father varchar(40), bm varchar(40), mc nvarchar(100), path varchar(500), sort_id int, flag_delete int, nlast bigint, constraint pk_tb_spfl primary key (id) );
create table tb_spfl_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_father varchar(40), bm varchar(40), mc nvarchar(100), path varchar(500), sort_id int, flag_delete int, nlast bigint, constraint pk_tb_spfl_tmp primary key (id) );
create table tb_shopsp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_sp varchar(40), id_xtsp varchar(40), id_kcsp varchar(40), id_spfl varchar(40), bm varchar(40), mc nvarchar(100), barcode varchar(60), dw nvarchar(20), dj_jh decimal(28,7), dj_ls decimal(28,7), dj_hy decimal(28,7), dj_hy2 decimal(28,7), dj_hy3 decimal(28,7), flag_czfs int, flag_state int, flag_nojf int, flag_nozk int, bz nvarchar(500), flag_delete int, nlast bigint, constraint pk_tb_shopsp primary key (id) );
create table tb_shopsp_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_sp varchar(40), id_xtsp varchar(40), id_kcsp varchar(40), id_spfl varchar(40), bm varchar(40), mc nvarchar(100), barcode varchar(60), dw nvarchar(20), dj_jh decimal(28,7), dj_ls decimal(28,7), dj_hy decimal(28,7), dj_hy2 decimal(28,7), dj_hy3 decimal(28,7), flag_czfs int, flag_state int, flag_nojf int, flag_nozk int, bz nvarchar(500), flag_delete int, nlast bigint, constraint pk_tb_shopsp_tmp primary key (id) );
create table tb_sp_barcode ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_sp varchar(40), barcode varchar(60), flag_delete int, nlast bigint, constraint pk_tb_sp_barcode primary key (id) );
create table tb_sp_barcode_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_sp varchar(40), barcode varchar(60), flag_delete int, nlast bigint, constraint pk_tb_sp_barcode_tmp primary key (id) );

-- 支付方式与支付配置 (tb_pay.flag_type: 3 储值卡, 4 支付宝, 5 微信, 10 云闪付)
create table tb_pay ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint, constraint pk_tb_pay primary key (id) );
create table tb_pay_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_type int, flag_stop int, sort_id int, flag_delete int, nlast bigint, constraint pk_tb_pay_tmp primary key (id) );
create table tb_pay_config ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), shop_code varchar(40), flag_type int, parmcode varchar(60), parmname nvarchar(60), parmvalue varchar(500), flag_delete int, nlast bigint, constraint pk_tb_pay_config primary key (id) );
create table tb_pay_config_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), shop_code varchar(40), flag_type int, parmcode varchar(60), parmname nvarchar(60), parmvalue varchar(500), flag_delete int, nlast bigint, constraint pk_tb_pay_config_tmp primary key (id) );

-- 参数 (ts_parm_pos(_tmp): the same DDL as DbUpdateBLL's "create table if not exists")
create table "ts_parm_pos" ( "id_masteruser" VARCHAR(40) NOT NULL, "id" VARCHAR(40) NOT NULL, "id_shop" VARCHAR(40), "version" VARCHAR(60), "parmcode" VARCHAR(30), "parmname" NVARCHAR(60), "parmvalue" VARCHAR(200), "parmdescribe" VARCHAR(50), "flag_editstyle" TINYINT, "flag_type" TINYINT, "flag_allowedit" TINYINT, "sort_id" INT, "regex" VARCHAR(200), "isvisible" TINYINT, "flag_updatetype" TINYINT, "flag_control_edit" TINYINT, "nlast" bigint, CONSTRAINT "pk_ts_parm_pos" PRIMARY KEY("id") );
create table "ts_parm_pos_tmp" ( "id_masteruser" VARCHAR(40) NOT NULL, "id" VARCHAR(40) NOT NULL, "id_shop" VARCHAR(40), "version" VARCHAR(60), "parmcode" VARCHAR(30), "parmname" NVARCHAR(60), "parmvalue" VARCHAR(200), "parmdescribe" VARCHAR(50), "flag_editstyle" TINYINT, "flag_type" TINYINT, "flag_allowedit" TINYINT, "sort_id" INT, "regex" VARCHAR(200), "isvisible" TINYINT, "flag_updatetype" TINYINT, "flag_control_edit" TINYINT, "nlast" bigint, CONSTRAINT "pk_ts_parm_pos_tmp" PRIMARY KEY("id") );
create table ts_parm ( id varchar(40) NOT NULL, id_masteruser varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm primary key (id) );
create table ts_parm_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm_tmp primary key (id) );
create table ts_parm_shop ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm_shop primary key (id) );
create table ts_parm_shop_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm_shop_tmp primary key (id) );
create table ts_parm_terrace ( id varchar(40) NOT NULL, parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm_terrace primary key (id) );
create table ts_parm_terrace_tmp ( id varchar(40) NOT NULL, parmcode varchar(30), parmname nvarchar(60), parmvalue varchar(200), parmdescribe varchar(50), sort_id int, nlast bigint, constraint pk_ts_parm_terrace_tmp primary key (id) );

-- 会员分类、会员、积分规则
create table tb_hyfl ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_yhlx int, zk decimal(28,7), hy_nbjf decimal(28,7), flag_delete int, nlast bigint, constraint pk_tb_hyfl primary key (id) );
create table tb_hyfl_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(60), flag_yhlx int, zk decimal(28,7), hy_nbjf decimal(28,7), flag_delete int, nlast bigint, constraint pk_tb_hyfl_tmp primary key (id) );
create table tb_hy ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), membercard varchar(60), wxmembercard varchar(60), phone varchar(40), name nvarchar(60), flag_sex int, flag_nl int, birthday datetime, flag_yhlx int, zk decimal(28,7), flag_jf int, flag_cz int, rq_b varchar(30), rq_e varchar(30), flag_stop int, flag_delete int, nlast bigint, constraint pk_tb_hy primary key (id) );
create table tb_hy_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), membercard varchar(60), wxmembercard varchar(60), phone varchar(40), name nvarchar(60), flag_sex int, flag_nl int, birthday datetime, flag_yhlx int, zk decimal(28,7), flag_jf int, flag_cz int, rq_b varchar(30), rq_e varchar(30), flag_stop int, flag_delete int, nlast bigint, constraint pk_tb_hy_tmp primary key (id) );
-- style: 'bill' 整单, 'dp' 单品 (id_object = id_sp), 'spfl' 分类 (id_object = id_spfl); je/jf: jf points per je
create table tb_hy_jfrule ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), style varchar(20), id_object varchar(40), je decimal(28,7), jf decimal(28,7), je_min decimal(28,7), flag_jf int, flag_cxjf int, flag_digitlx int, day_b varchar(30), day_e varchar(30), flag_delete int, nlast bigint, constraint pk_tb_hy_jfrule primary key (id) );
create table tb_hy_jfrule_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_hyfl varchar(40), style varchar(20), id_object varchar(40), je decimal(28,7), jf decimal(28,7), je_min decimal(28,7), flag_jf int, flag_cxjf int, flag_digitlx int, day_b varchar(30), day_e varchar(30), flag_delete int, nlast bigint, constraint pk_tb_hy_jfrule_tmp primary key (id) );
-- 储值流水
create table tz_hy_czflow ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), id_hy varchar(40), dh varchar(60), je decimal(28,7), je_zs decimal(28,7), id_lsjb varchar(40), id_create varchar(40), bz nvarchar(200), rq varchar(30), rq_create varchar(30), constraint pk_tz_hy_czflow primary key (id) );

-- 促销 (one row per rule of a promotion bill id_bill; tb_promote_shop: its shops, id_shop '0' = all)
-- style 'dp' 单品, preferential 'tj' 特价 (result_1 = price), 'zs' 赠送 / 'jj' 加价购
-- (condition_1 = quantity bought, id_object_largess = the goods offered, result_1 = its price,
-- result_2 = how many may be taken); id_hyfl '0' = everyone; day_b/day_e dates, time_b/time_e HH:mm:ss
create table tb_promote ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_bill varchar(40), dh varchar(60), rulename nvarchar(100), xh int, style varchar(20), preferential varchar(20), id_object varchar(40), id_hyfl varchar(40), condition_1 decimal(28,7), result_1 decimal(28,7), result_2 decimal(28,7), id_object_largess varchar(40), day_b varchar(30), day_e varchar(30), time_b varchar(30), time_e varchar(30), flag_stop int, flag_delete int, nlast bigint, constraint pk_tb_promote primary key (id) );
create table tb_promote_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_bill varchar(40), dh varchar(60), rulename nvarchar(100), xh int, style varchar(20), preferential varchar(20), id_object varchar(40), id_hyfl varchar(40), condition_1 decimal(28,7), result_1 decimal(28,7), result_2 decimal(28,7), id_object_largess varchar(40), day_b varchar(30), day_e varchar(30), time_b varchar(30), time_e varchar(30), flag_stop int, flag_delete int, nlast bigint, constraint pk_tb_promote_tmp primary key (id) );
create table tb_promote_shop ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_bill varchar(40), id_shop varchar(40), flag_delete int, nlast bigint, constraint pk_tb_promote_shop primary key (id) );
create table tb_promote_shop_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_bill varchar(40), id_shop varchar(40), flag_delete int, nlast bigint, constraint pk_tb_promote_shop_tmp primary key (id) );

-- 广告 (filename under Advert\; flag_type 1 = self-checkout screen, flag 0 = in use; id_shop '0' = all)
create table tb_advert ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), mc nvarchar(100), filename nvarchar(200), flag_type int, flag int, rq_play_b varchar(30), rq_play_e varchar(30), sj_play_b varchar(30), sj_play_e varchar(30), sort_id int, flag_delete int, nlast bigint, constraint pk_tb_advert primary key (id) );
create table tb_advert_tmp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), mc nvarchar(100), filename nvarchar(200), flag_type int, flag int, rq_play_b varchar(30), rq_play_e varchar(30), sj_play_b varchar(30), sj_play_e varchar(30), sort_id int, flag_delete int, nlast bigint, constraint pk_tb_advert_tmp primary key (id) );

-- Other master data that the DAL names (not downloaded by InitBLL)
create table tb_gys ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(100), flag_delete int, nlast bigint, constraint pk_tb_gys primary key (id) );
create table tb_kh ( id varchar(40) NOT NULL, id_masteruser varchar(40), bm varchar(40), mc nvarchar(100), flag_state int, flag_delete int, nlast bigint, constraint pk_tb_kh primary key (id) );
create table tb_kh_sp ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_kh varchar(40), id_sp varchar(40), dj decimal(28,7), flag_delete int, nlast bigint, constraint pk_tb_kh_sp primary key (id) );
create table tb_industry ( id varchar(40) NOT NULL, bm varchar(40), mc nvarchar(60), sort_id int, constraint pk_tb_industry primary key (id) );
create table tb_sjzd ( id varchar(40) NOT NULL, lx varchar(40), bm varchar(40), mc nvarchar(100), sort_id int, constraint pk_tb_sjzd primary key (id) );
create table tb_selfstoreconfig ( id varchar(40) NOT NULL, id_masteruser varchar(40), id_shop varchar(40), parmcode varchar(60), parmvalue varchar(500), constraint pk_tb_selfstoreconfig primary key (id) );
create table tb_dzc ( id varchar(40) NOT NULL, mc nvarchar(60), ip varchar(40), port int, flag_type int, constraint pk_tb_dzc primary key (id) );
create table tb_dzc_address ( id varchar(40) NOT NULL, id_dzc varchar(40), id_sp varchar(40), address int, constraint pk_tb_dzc_address primary key (id) );
create table ts_key ( id varchar(40) NOT NULL, value varchar(200), constraint pk_ts_key primary key (id) );
create table ts_print_template ( id varchar(40) NOT NULL, name nvarchar(100), size int, attribute text, count int, sleep int, blank int, constraint pk_ts_print_template primary key (id) );
create table ts_print_config ( id varchar(40) NOT NULL, id_template varchar(40), printname nvarchar(200), flag_type int, constraint pk_ts_print_config primary key (id) );

-- 餐饮 (restaurant tables the DAL names)
create table tb_dinnerarea ( id varchar(40) NOT NULL, mc nvarchar(60), sort_id int, flag_delete int, nlast bigint, constraint pk_tb_dinnerarea primary key (id) );
create table tb_dinnertable ( id varchar(40) NOT NULL, id_area varchar(40), mc nvarchar(60), rs int, flag_stop int, flag_delete int, nlast bigint, constraint pk_tb_dinnertable primary key (id) );
create table tb_dinnertable_state ( id varchar(40) NOT NULL, dinnertable varchar(40), flag_state int, rq_dinner varchar(30), je_dinner decimal(28,7), dinnerrs int, dh_ls varchar(60), id_bill varchar(40), flag_delete int, nlast bigint, constraint pk_tb_dinnertable_state primary key (id) );

-- Rows the code expects: the download list (ts_parm_pos is added by DbUpdateBLL with sort_id 150)
insert into ts_project_receive (table_name, table_mc, ex_sql, im_column, im_from, im_filter, link_table, update_table, sort_id) values
('tb_shop', '门店', 'select @table.* from @DataBase..tb_shop as tb_shop where @table.nlast>@n_last', '*', 'tb_shop_tmp', 'tb_shop.id=tb_shop_tmp.id', 'tb_shop', 'tb_shop', 10),
('tb_user', '用户', 'select @table.* from @DataBase..tb_user as tb_user where @table.nlast>@n_last', '*', 'tb_user_tmp', 'tb_user.id=tb_user_tmp.id', 'tb_user', 'tb_user', 20),
('tb_user_role', '用户角色', 'select @table.* from @DataBase..tb_user_role as tb_user_role where @table.nlast>@n_last', '*', 'tb_user_role_tmp', 'tb_user_role.id=tb_user_role_tmp.id', 'tb_user_role', 'tb_user_role', 30),
('tb_role_pos_function', '角色POS功能', 'select @table.* from @DataBase..tb_role_pos_function as tb_role_pos_function where @table.nlast>@n_last', '*', 'tb_role_pos_function_tmp', 'tb_role_pos_function.id=tb_role_pos_function_tmp.id', 'tb_role_pos_function', 'tb_role_pos_function', 40),
('tb_pos_function', 'POS功能', 'select @table.* from @DataBase..tb_pos_function as tb_pos_function where @table.nlast>@n_last', '*', 'tb_pos_function_tmp', 'tb_pos_function.id=tb_pos_function_tmp.id', 'tb_pos_function', 'tb_pos_function', 50),
('tb_role_dataauthority', '角色数据权限', 'select @table.* from @DataBase..tb_role_dataauthority as tb_role_dataauthority where @table.nlast>@n_last', '*', 'tb_role_dataauthority_tmp', 'tb_role_dataauthority.id=tb_role_dataauthority_tmp.id', 'tb_role_dataauthority', 'tb_role_dataauthority', 60),
('tb_spfl', '商品分类', 'select @table.* from @DataBase..tb_spfl as tb_spfl where @table.nlast>@n_last', '*', 'tb_spfl_tmp', 'tb_spfl.id=tb_spfl_tmp.id', 'tb_spfl', 'tb_spfl', 70),
('tb_shopsp', '门店商品', 'select @table.* from @DataBase..tb_shopsp as tb_shopsp where @table.nlast>@n_last', '*', 'tb_shopsp_tmp', 'tb_shopsp.id=tb_shopsp_tmp.id', 'tb_shopsp', 'tb_shopsp', 80),
('tb_sp_barcode', '商品条码', 'select @table.* from @DataBase..tb_sp_barcode as tb_sp_barcode where @table.nlast>@n_last', '*', 'tb_sp_barcode_tmp', 'tb_sp_barcode.id=tb_sp_barcode_tmp.id', 'tb_sp_barcode', 'tb_sp_barcode', 90),
('tb_pay', '支付方式', 'select @table.* from @DataBase..tb_pay as tb_pay where @table.nlast>@n_last', '*', 'tb_pay_tmp', 'tb_pay.id=tb_pay_tmp.id', 'tb_pay', 'tb_pay', 100),
('tb_pay_config', '支付配置', 'select @table.* from @DataBase..tb_pay_config as tb_pay_config where @table.nlast>@n_last', '*', 'tb_pay_config_tmp', 'tb_pay_config.id=tb_pay_config_tmp.id', 'tb_pay_config', 'tb_pay_config', 110),
('ts_parm', '系统参数', 'select @table.* from @DataBase..ts_parm as ts_parm where @table.nlast>@n_last', '*', 'ts_parm_tmp', 'ts_parm.id=ts_parm_tmp.id', 'ts_parm', 'ts_parm', 120),
('ts_parm_shop', '门店参数', 'select @table.* from @DataBase..ts_parm_shop as ts_parm_shop where @table.nlast>@n_last', '*', 'ts_parm_shop_tmp', 'ts_parm_shop.id=ts_parm_shop_tmp.id', 'ts_parm_shop', 'ts_parm_shop', 130),
('ts_parm_terrace', '平台参数', 'select @table.* from @DataBase..ts_parm_terrace as ts_parm_terrace where @table.nlast>@n_last', '*', 'ts_parm_terrace_tmp', 'ts_parm_terrace.id=ts_parm_terrace_tmp.id', 'ts_parm_terrace', 'ts_parm_terrace', 140),
('tb_hyfl', '会员分类', 'select @table.* from @DataBase..tb_hyfl as tb_hyfl where @table.nlast>@n_last', '*', 'tb_hyfl_tmp', 'tb_hyfl.id=tb_hyfl_tmp.id', 'tb_hyfl', 'tb_hyfl', 160),
('tb_hy', '会员', 'select @table.* from @DataBase..tb_hy as tb_hy where @table.nlast>@n_last', '*', 'tb_hy_tmp', 'tb_hy.id=tb_hy_tmp.id', 'tb_hy', 'tb_hy', 170),
('tb_hy_jfrule', '积分规则', 'select @table.* from @DataBase..tb_hy_jfrule as tb_hy_jfrule where @table.nlast>@n_last', '*', 'tb_hy_jfrule_tmp', 'tb_hy_jfrule.id=tb_hy_jfrule_tmp.id', 'tb_hy_jfrule', 'tb_hy_jfrule', 180),
('tb_promote', '促销', 'select @table.* from @DataBase..tb_promote as tb_promote where @table.nlast>@n_last', '*', 'tb_promote_tmp', 'tb_promote.id=tb_promote_tmp.id', 'tb_promote', 'tb_promote', 190),
('tb_promote_shop', '促销门店', 'select @table.* from @DataBase..tb_promote_shop as tb_promote_shop where @table.nlast>@n_last', '*', 'tb_promote_shop_tmp', 'tb_promote_shop.id=tb_promote_shop_tmp.id', 'tb_promote_shop', 'tb_promote_shop', 200),
('tb_advert', '广告', 'select @table.* from @DataBase..tb_advert as tb_advert where @table.nlast>@n_last', '*', 'tb_advert_tmp', 'tb_advert.id=tb_advert_tmp.id', 'tb_advert', 'tb_advert', 210);

-- the bill tables that EDI's SendBLL copies into the middle database
insert into ts_project_send (table_name, table_mc, sort_id) values
('td_ls_1', '零售单头', 10),
('td_ls_2', '零售单体', 20),
('td_ls_sk', '零售收款', 30);
