CREATE TABLE OriS_Multi_DefaultInfo (REG_NO VARCHAR(30), Corp_CN VARCHAR(100), Reg_Config_Code VARCHAR(10), Modeule_Flag INTEGER);
CREATE TABLE OriS_DefaultInfo (X_CODE VARCHAR(30), X_NAME VARCHAR(100));
CREATE TABLE ori_certgsp (cert_no VARCHAR(30));
CREATE TABLE ori_certfe (cert_no VARCHAR(30));
CREATE TABLE ori_certco (cert_no VARCHAR(30));
