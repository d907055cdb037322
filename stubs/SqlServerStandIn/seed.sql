-- Seed data for the local start: the marketplace settings of the INI table, one purchasing group
-- (GCC) with an account of the marketplace stand-in, and one active login token (GRW).

INSERT INTO INI (INI_ING_COD, INI_COD, INI_VALOR) VALUES ('COMPRAS', 'BIOAMB', '1');
INSERT INTO INI (INI_ING_COD, INI_COD, INI_VALOR) VALUES ('COMPRAS', 'BIOWSHOM', 'http://127.0.0.1:5080/');
INSERT INTO INI (INI_ING_COD, INI_COD, INI_VALOR) VALUES ('COMPRAS', 'BIO_OP_WA', 'WAS');

INSERT INTO GCC (GCC_COD, GCC_DEL_LOGICA, GCC_BIONEXO_USER, GCC_BIONEXO_PASSWORD)
VALUES ('01', 'N', 'comprador', 'senha-local');

INSERT INTO GRW (GRW_GUID, GRW_STATUS, GRW_USR_LOGIN, GRW_DTHR, GRW_APP, GRW_GRW_GUID)
VALUES ('token-local', 'A', 'ALNORA', '2026-01-01 00:00:00.0000000', 'APIBionexo', 'token-local');
