-- 会社DBのうち、このプログラムが読む表
CREATE TABLE IF NOT EXISTS LCC_分類 (
    LCC分類番号 integer,
    LCC分類名称 text
);

CREATE TABLE IF NOT EXISTS LCC_系統 (
    LCC分類番号 integer,
    LCC系統番号 integer,
    LCC系統名称 text,
    LCC非重複番号 integer
);
