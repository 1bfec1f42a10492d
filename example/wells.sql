-- Two wells for the example: curves, lithology, explanation, oil-gas shows, strata, the
-- symbol group (in the CsSymbolLibrary stand-in's text format) and correlation picks.
CREATE TABLE WELLS (JH TEXT, qsjs REAL, zzjs REAL);
INSERT INTO WELLS VALUES ('W1', 1000, 1060), ('W2', 1010, 1080);

CREATE TABLE CURVES (JH TEXT, depth REAL, GR REAL, SP REAL, RT REAL);
WITH RECURSIVE d(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM d WHERE n < 60)
INSERT INTO CURVES SELECT 'W1', 1000 + n, 40 + (n * 37) % 70, -20 + (n * 13) % 30, 2 + (n * n) % 90 FROM d;
WITH RECURSIVE d(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM d WHERE n < 70)
INSERT INTO CURVES SELECT 'W2', 1010 + n, 50 + (n * 29) % 60, -10 + (n * 7) % 25, 5 + (n * 17) % 300 FROM d;
UPDATE CURVES SET SP = NULL WHERE JH = 'W1' AND depth = 1020;

CREATE TABLE LITH (JH TEXT, depth REAL, yxdm TEXT, hyjb TEXT, kd REAL, ysdm TEXT, CURRGB TEXT);
INSERT INTO LITH VALUES
	('W1', 1000, '101', NULL, 12, '灰色', '200.200.200'), ('W1', 1012, '101', '2', 12, '灰色', '200.200.200'),
	('W1', 1024, '102', NULL, 18, '红色', '230.160.140'), ('W1', 1040, '103', '2', 15, '灰绿色', '160.200.160'),
	('W1', 1060, '102', NULL, 18, '灰绿色', '160.200.160'),
	('W2', 1010, '102', NULL, 18, '红色', '230.160.140'), ('W2', 1020, '101', '2', 12, '灰色', '200.200.200'),
	('W2', 1034, '103', NULL, 15, '灰色', '200.200.200'), ('W2', 1052, '101', '2', 12, '灰绿色', '160.200.160'),
	('W2', 1080, '102', NULL, 18, '灰绿色', '160.200.160');

CREATE TABLE EXPLAIN (JH TEXT, qsjs REAL, zzjs REAL, jsjg TEXT);
INSERT INTO EXPLAIN VALUES ('W1', 1012, 1024, '油层'), ('W1', 1040, 1050, '水层'),
	('W2', 1020, 1034, '油层'), ('W2', 1052, 1066, '干层');

CREATE TABLE OILGAS (JH TEXT, qsjs REAL, zzjs REAL, xsdm TEXT);
INSERT INTO OILGAS VALUES ('W1', 1014, 1020, '荧光'), ('W1', 1042, 1046, '油斑'), ('W2', 1022, 1030, '荧光');

CREATE TABLE STRATA (JH TEXT, jie TEXT, xi TEXT, tong TEXT, zu TEXT, duan TEXT, ceng TEXT, dcdjsd REAL, dcdchd REAL);
INSERT INTO STRATA VALUES
	('W1', '新生界', '新近系', '', '馆陶组', '', '', 1030, 30), ('W1', '新生界', '古近系', '', '东营组', '', '', 1060, 30),
	('W2', '新生界', '新近系', '', '馆陶组', '', '', 1040, 30), ('W2', '新生界', '古近系', '', '东营组', '', '', 1080, 40);

CREATE TABLE SYMBOLS (data BLOB);
INSERT INTO SYMBOLS VALUES (CAST('
group SY2213 lith
symbol 101 10 5 0
line 0 2.5 10 2.5 Black
line 5 0 5 2.5 Black
symbol 102 10 5 1
line 0 1 4 1 Black
line 5 3.5 9 3.5 Black
group SY25 lith
symbol 103 10 5 0
rect 2 1 6 3 #808080
group O1 oil
symbol 2 10 5 0
rect 0 0 10 5 #C08000
group E1 explain
symbol 油层 10 8 0
rect 0 0 10 8 #FF4040
symbol 水层 10 8 0
rect 0 0 10 8 #4080FF
symbol 干层 10 8 0
line 0 0 10 8 Black
line 0 8 10 0 Black
group G1 oilgas
symbol 荧光 10 8 0
rect 0 0 10 8 Yellow
symbol 油斑 10 8 0
rect 2 2 6 4 Brown
' AS BLOB));

CREATE TABLE PICKS (name TEXT, JH TEXT, depth REAL);
INSERT INTO PICKS VALUES ('S1', 'W1', 1012), ('S1', 'W1', 1024), ('S1', 'W2', 1020), ('S1', 'W2', 1034),
	('S2', 'W1', 1040), ('S2', 'W1', 1050), ('S2', 'W2', 1052), ('S2', 'W2', 1066);
