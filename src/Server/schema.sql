-- 게임 테이블 (role manager 로 실행)
CREATE TABLE IF NOT EXISTS users (
    id BIGSERIAL PRIMARY KEY,
    mail VARCHAR(255) NOT NULL,
    uuid VARCHAR(64) NOT NULL UNIQUE,
    nickname VARCHAR(32) NOT NULL,
    gold BIGINT NOT NULL DEFAULT 0,
    free_cash BIGINT NOT NULL DEFAULT 0,
    pay_cash BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS deck_unit_info (
    id BIGSERIAL PRIMARY KEY,
    user_id BIGINT NOT NULL,
    unit_id BIGINT NOT NULL,
    equip0_id BIGINT NOT NULL DEFAULT 0,
    equip1_id BIGINT NOT NULL DEFAULT 0,
    equip2_id BIGINT NOT NULL DEFAULT 0,
    equip3_id BIGINT NOT NULL DEFAULT 0,
    equip4_id BIGINT NOT NULL DEFAULT 0,
    equip5_id BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS deck_info (
    id BIGSERIAL PRIMARY KEY,
    user_id BIGINT NOT NULL,
    deck_type INT NOT NULL,
    deck_unit0_id BIGINT NOT NULL DEFAULT 0,
    deck_unit1_id BIGINT NOT NULL DEFAULT 0,
    deck_unit2_id BIGINT NOT NULL DEFAULT 0,
    deck_unit3_id BIGINT NOT NULL DEFAULT 0,
    deck_unit4_id BIGINT NOT NULL DEFAULT 0,
    deck_unit5_id BIGINT NOT NULL DEFAULT 0,
    deck_unit6_id BIGINT NOT NULL DEFAULT 0,
    deck_unit7_id BIGINT NOT NULL DEFAULT 0,
    deck_unit8_id BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS equipment (
    id BIGSERIAL PRIMARY KEY,
    user_id BIGINT NOT NULL,
    equipment_data_id BIGINT NOT NULL,
    equip_unit BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS dynamic_data (
    id SERIAL PRIMARY KEY,
    name VARCHAR(64) NOT NULL UNIQUE,
    value VARCHAR(255) NOT NULL
);

INSERT INTO dynamic_data (id, name, value) VALUES
    (1, 'version', '1.0.0'),
    (2, 'defaultNick', 'Rookie'),
    (3, 'nicknameCash', '100')
ON CONFLICT (id) DO NOTHING;

-- 엑셀 데이터 (ExcelSQL 이 매 패치마다 다시 만든다)
CREATE SCHEMA IF NOT EXISTS excel AUTHORIZATION manager;
