-- Rows the quotation tests share: two materials, a known supplier (FNE F1, EMP 1), the EMP counter
-- at the highest EMP code, and payment methods 30 (one BIO_MAP row), 99 (two rows) and 33 (three).
INSERT INTO MAT VALUES (10, 'N', NULL, 0, 'N', 'S', 'B10', 'S');
INSERT INTO MAT VALUES (20, 'N', NULL, 0, 'N', 'S', 'B20', 'S');
INSERT INTO FNE VALUES ('F1', 'ALFA', 'A', 'FO', 'N', NULL);
INSERT INTO EMP VALUES (1, 'F1', '11111111000111', 'ALFA', 'ALFA', 'A', NULL, 'J');
INSERT INTO CNT VALUES ('EMP', 0, 1);
INSERT INTO BIO_MAP VALUES (30, 'DD', 30, '30 dias', '30');
INSERT INTO BIO_MAP VALUES (99, 'DD', 30, '30/60 dias', '99');
INSERT INTO BIO_MAP VALUES (99, 'DD', 60, '30/60 dias', '99');
INSERT INTO BIO_MAP VALUES (33, 'DD', 30, '30/60/90 dias', '33');
INSERT INTO BIO_MAP VALUES (33, 'DD', 60, '30/60/90 dias', '33');
INSERT INTO BIO_MAP VALUES (33, 'DD', 90, '30/60/90 dias', '33')
