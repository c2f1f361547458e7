CREATE TABLE CiqS_T_Org_Info (Org_Code VARCHAR(10), Org_Cname VARCHAR(100));
CREATE TABLE ciq_in_apl (Inv_no VARCHAR(30));
CREATE TABLE ciq_out_apl (Inv_no VARCHAR(30));
CREATE TABLE ciq_pack_apl (Inv_no VARCHAR(30));
CREATE TABLE CiqS_Ent_Info (Ent_Kind INTEGER, Reg_No VARCHAR(30), Ent_Name VARCHAR(100));
