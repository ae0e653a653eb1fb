-- Part of the stand-in for the Oracle Data Provider for .NET (stubs/Oracle.DataAccess): makes, in the PostgreSQL database it's run in, the
-- Oracle data dictionary views the Oracle driver (018) reads, over PostgreSQL's catalog. A PostgreSQL schema stands for an Oracle owner.
-- Names are given as Oracle gives them: a name PostgreSQL keeps in lower case (written without quotes) in upper case, others as they are.
-- Types are given with Oracle's type names, lengths, precisions and scales. The views are in the schema SYS, which the script adds to the
-- database's search path; also there: the one-argument TO_NUMBER the driver's SQL uses. Run it as the owner of the database, e.g.
--     psql -d database -f OracleDictionary.sql
-- PostgreSQL has no synonyms: ALL_SYNONYMS is empty.

DROP SCHEMA IF EXISTS sys CASCADE;
CREATE SCHEMA sys;

DO $$
BEGIN
	EXECUTE format('ALTER DATABASE %I SET search_path = "$user", public, sys', current_database());
END
$$;

-- the name as Oracle gives it: upper case if PostgreSQL keeps it in lower case.
CREATE FUNCTION sys.oracle_name(name text) RETURNS varchar
	LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN $1 = lower($1) THEN upper($1) ELSE $1 END $$;

-- the schemas which stand for owners: all but PostgreSQL's own and this one.
CREATE FUNCTION sys.is_owner_schema(schema_name name) RETURNS boolean
	LANGUAGE sql IMMUTABLE AS $$ SELECT $1 NOT IN ('pg_catalog', 'information_schema', 'pg_toast', 'sys') AND $1 NOT LIKE 'pg\_temp\_%' AND $1 NOT LIKE 'pg\_toast\_temp\_%' $$;

-- TO_NUMBER with one argument, which PostgreSQL lacks.
CREATE FUNCTION sys.to_number(value text) RETURNS numeric
	LANGUAGE sql IMMUTABLE AS $$ SELECT $1::numeric $$;

-- the Oracle type of a PostgreSQL type (a domain as its base type) with the type modifier specified (-1: none): its name, length in bytes,
-- precision, scale and length in characters. A type without an Oracle counterpart keeps its own name, as a user defined type.
CREATE FUNCTION sys.oracle_type(type_id oid, type_modifier integer,
								OUT data_type varchar, OUT data_length numeric, OUT data_precision numeric, OUT data_scale numeric, OUT char_length numeric)
	LANGUAGE sql STABLE AS $$
	SELECT CASE t.typname
				WHEN 'int2' THEN 'NUMBER' WHEN 'int4' THEN 'NUMBER' WHEN 'int8' THEN 'NUMBER' WHEN 'numeric' THEN 'NUMBER' WHEN 'bool' THEN 'NUMBER'
				WHEN 'money' THEN 'NUMBER' WHEN 'oid' THEN 'NUMBER'
				WHEN 'float4' THEN 'FLOAT' WHEN 'float8' THEN 'FLOAT'
				WHEN 'varchar' THEN CASE WHEN $2 < 0 THEN 'CLOB' ELSE 'VARCHAR2' END WHEN 'name' THEN 'VARCHAR2'
				WHEN 'bpchar' THEN 'CHAR' WHEN 'char' THEN 'CHAR'
				WHEN 'text' THEN 'CLOB' WHEN 'json' THEN 'CLOB' WHEN 'jsonb' THEN 'CLOB' WHEN 'xml' THEN 'XMLTYPE'
				WHEN 'bytea' THEN 'BLOB' WHEN 'uuid' THEN 'RAW'
				WHEN 'date' THEN 'DATE'
				WHEN 'timestamp' THEN 'TIMESTAMP(' || CASE WHEN $2 < 0 THEN 6 ELSE $2 END || ')'
				WHEN 'timestamptz' THEN 'TIMESTAMP(' || CASE WHEN $2 < 0 THEN 6 ELSE $2 END || ') WITH TIME ZONE'
				WHEN 'interval' THEN 'INTERVAL DAY(2) TO SECOND(6)' WHEN 'time' THEN 'INTERVAL DAY(2) TO SECOND(6)' WHEN 'timetz' THEN 'INTERVAL DAY(2) TO SECOND(6)'
				WHEN 'refcursor' THEN 'REF CURSOR'
				ELSE upper(t.typname) END::varchar,
		   (CASE WHEN t.typname IN ('int2', 'int4', 'int8', 'numeric', 'bool', 'money', 'oid', 'float4', 'float8') THEN 22
				 WHEN t.typname IN ('varchar', 'bpchar') THEN CASE WHEN $2 < 0 THEN 4000 ELSE $2 - 4 END
				 WHEN t.typname = 'name' THEN 63 WHEN t.typname = 'char' THEN 1
				 WHEN t.typname IN ('text', 'json', 'jsonb', 'xml', 'bytea') THEN 4000
				 WHEN t.typname = 'uuid' THEN 16 WHEN t.typname = 'date' THEN 7
				 WHEN t.typname = 'timestamp' THEN 11 WHEN t.typname = 'timestamptz' THEN 13
				 WHEN t.typname IN ('interval', 'time', 'timetz') THEN 11
				 ELSE NULLIF(t.typlen, -1) END)::numeric,
		   (CASE t.typname WHEN 'int2' THEN 5 WHEN 'int4' THEN 10 WHEN 'int8' THEN 19 WHEN 'bool' THEN 1 WHEN 'money' THEN 19 WHEN 'oid' THEN 10
				 WHEN 'numeric' THEN CASE WHEN $2 < 0 THEN NULL ELSE (($2 - 4) >> 16) & 65535 END
				 WHEN 'float4' THEN 63 WHEN 'float8' THEN 126
				 WHEN 'interval' THEN 2 WHEN 'time' THEN 2 WHEN 'timetz' THEN 2 END)::numeric,
		   (CASE t.typname WHEN 'int2' THEN 0 WHEN 'int4' THEN 0 WHEN 'int8' THEN 0 WHEN 'bool' THEN 0 WHEN 'money' THEN 2 WHEN 'oid' THEN 0
				 WHEN 'numeric' THEN CASE WHEN $2 < 0 THEN NULL ELSE ($2 - 4) & 65535 END
				 WHEN 'timestamp' THEN CASE WHEN $2 < 0 THEN 6 ELSE $2 END WHEN 'timestamptz' THEN CASE WHEN $2 < 0 THEN 6 ELSE $2 END
				 WHEN 'interval' THEN 6 WHEN 'time' THEN 6 WHEN 'timetz' THEN 6 END)::numeric,
		   (CASE WHEN t.typname IN ('varchar', 'bpchar') THEN CASE WHEN $2 < 0 THEN 0 ELSE $2 - 4 END
				 WHEN t.typname = 'name' THEN 63 WHEN t.typname = 'char' THEN 1 ELSE 0 END)::numeric
	FROM pg_type d JOIN pg_type t ON t.oid = CASE WHEN d.typtype = 'd' THEN d.typbasetype ELSE d.oid END
	WHERE d.oid = $1
$$;

-- the tables, views and sequences of an owner, with the kind of object each is.
CREATE VIEW sys.all_tab_objects AS
	SELECT c.oid AS object_id, sys.oracle_name(n.nspname) AS owner, sys.oracle_name(c.relname) AS object_name, c.relkind,
		   CASE c.relkind WHEN 'v' THEN 'VIEW' WHEN 'S' THEN 'SEQUENCE' ELSE 'TABLE' END::varchar AS object_type
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE c.relkind IN ('r', 'p', 'v', 'S') AND sys.is_owner_schema(n.nspname);

-- the functions and procedures of an owner; trigger functions can't be called and aren't listed.
CREATE VIEW sys.all_routines AS
	SELECT p.oid AS object_id, sys.oracle_name(n.nspname) AS owner, sys.oracle_name(p.proname) AS object_name, p.prokind,
		   CASE p.prokind WHEN 'p' THEN 'PROCEDURE' ELSE 'FUNCTION' END::varchar AS object_type
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
	WHERE p.prokind IN ('f', 'p') AND p.prorettype NOT IN ('trigger'::regtype, 'event_trigger'::regtype) AND sys.is_owner_schema(n.nspname);

CREATE VIEW sys.all_objects AS
	SELECT owner, object_name, object_id::bigint::numeric AS object_id, object_type, 'VALID'::varchar AS status FROM sys.all_tab_objects
	UNION ALL
	SELECT owner, object_name, object_id::bigint::numeric, object_type, 'VALID'::varchar FROM sys.all_routines;

CREATE VIEW sys.all_tables AS
	SELECT owner, object_name AS table_name, 'N'::varchar AS temporary FROM sys.all_tab_objects WHERE relkind IN ('r', 'p');

CREATE VIEW sys.all_views AS
	SELECT o.owner, o.object_name AS view_name, length(pg_get_viewdef(o.object_id))::numeric AS text_length, pg_get_viewdef(o.object_id)::text AS text
	FROM sys.all_tab_objects o WHERE o.relkind = 'v';

-- the columns of the tables and views.
CREATE VIEW sys.all_tab_columns AS
	SELECT o.owner, o.object_name AS table_name, sys.oracle_name(a.attname) AS column_name, ot.data_type, ot.data_length, ot.data_precision,
		   ot.data_scale, CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END::varchar AS nullable, a.attnum::numeric AS column_id,
		   pg_get_expr(ad.adbin, ad.adrelid)::text AS data_default, ot.char_length
	FROM sys.all_tab_objects o
		 JOIN pg_attribute a ON a.attrelid = o.object_id AND a.attnum > 0 AND NOT a.attisdropped
		 LEFT JOIN pg_attrdef ad ON ad.adrelid = a.attrelid AND ad.adnum = a.attnum
		 CROSS JOIN LATERAL sys.oracle_type(a.atttypid, a.atttypmod) ot
	WHERE o.relkind IN ('r', 'p', 'v');

-- primary key (P), unique (U), foreign key (R) and check (C) constraints. A foreign key refers to the primary key or unique constraint
-- whose index it uses.
CREATE VIEW sys.all_constraints AS
	SELECT o.owner, sys.oracle_name(con.conname) AS constraint_name, upper(CASE con.contype WHEN 'f' THEN 'r' ELSE con.contype::text END)::varchar AS constraint_type,
		   o.object_name AS table_name, sys.oracle_name(rn.nspname) AS r_owner, sys.oracle_name(rcon.conname) AS r_constraint_name,
		   CASE con.confdeltype WHEN 'c' THEN 'CASCADE' WHEN 'n' THEN 'SET NULL' WHEN 'a' THEN 'NO ACTION' END::varchar AS delete_rule,
		   'ENABLED'::varchar AS status
	FROM pg_constraint con
		 JOIN sys.all_tab_objects o ON o.object_id = con.conrelid
		 LEFT JOIN pg_constraint rcon ON con.contype = 'f' AND rcon.conrelid = con.confrelid AND rcon.conindid = con.conindid AND rcon.contype IN ('p', 'u')
		 LEFT JOIN pg_namespace rn ON rn.oid = rcon.connamespace
	WHERE con.contype IN ('p', 'u', 'f', 'c');

CREATE VIEW sys.all_cons_columns AS
	SELECT o.owner, sys.oracle_name(con.conname) AS constraint_name, o.object_name AS table_name, sys.oracle_name(a.attname) AS column_name,
		   k.position::numeric AS position
	FROM pg_constraint con
		 JOIN sys.all_tab_objects o ON o.object_id = con.conrelid
		 CROSS JOIN LATERAL unnest(con.conkey) WITH ORDINALITY AS k(attnum, position)
		 JOIN pg_attribute a ON a.attrelid = con.conrelid AND a.attnum = k.attnum
	WHERE con.contype IN ('p', 'u', 'f', 'c');

CREATE VIEW sys.all_sequences AS
	SELECT o.owner AS sequence_owner, o.object_name AS sequence_name, s.seqmin::numeric AS min_value, s.seqmax::numeric AS max_value,
		   s.seqincrement::numeric AS increment_by, CASE WHEN s.seqcycle THEN 'Y' ELSE 'N' END::varchar AS cycle_flag, 'N'::varchar AS order_flag,
		   s.seqcache::numeric AS cache_size, s.seqstart::numeric AS last_number
	FROM sys.all_tab_objects o JOIN pg_sequence s ON s.seqrelid = o.object_id;

CREATE VIEW sys.all_synonyms AS
	SELECT NULL::varchar AS owner, NULL::varchar AS synonym_name, NULL::varchar AS table_owner, NULL::varchar AS table_name, NULL::varchar AS db_link
	WHERE false;

-- the stand-alone functions and procedures; PostgreSQL has no packages, so PROCEDURE_NAME is empty.
CREATE VIEW sys.all_procedures AS
	SELECT owner, object_name, NULL::varchar AS procedure_name, object_id::bigint::numeric AS object_id, object_type FROM sys.all_routines;

-- the arguments of the functions and procedures: a function's return value is the nameless OUT argument at position 0, as in Oracle; a
-- function with OUT arguments returns those.
CREATE VIEW sys.all_arguments AS
	SELECT r.owner, r.object_name, NULL::varchar AS package_name, r.object_id::bigint::numeric AS object_id,
		   CASE WHEN arg.name = '' THEN NULL ELSE sys.oracle_name(arg.name) END AS argument_name, arg.position::numeric AS position,
		   0::numeric AS data_level, ot.data_type,
		   CASE arg.mode WHEN 'o' THEN 'OUT' WHEN 't' THEN 'OUT' WHEN 'b' THEN 'IN/OUT' ELSE 'IN' END::varchar AS in_out,
		   ot.data_length, ot.data_precision, ot.data_scale
	FROM sys.all_routines r
		 JOIN pg_proc p ON p.oid = r.object_id
		 CROSS JOIN LATERAL (
			SELECT a.type_id, a.position, coalesce(p.proargnames[a.position], '') AS name, coalesce(p.proargmodes[a.position], 'i') AS mode
			FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS a(type_id, position)
			UNION ALL
			SELECT p.prorettype, 0, '', 'o'
			WHERE p.prokind = 'f' AND p.prorettype <> 'void'::regtype AND NOT coalesce(p.proargmodes && ARRAY['o', 'b', 't']::"char"[], false)
		 ) arg
		 CROSS JOIN LATERAL sys.oracle_type(arg.type_id, -1) ot;

CREATE VIEW sys.all_tab_comments AS
	SELECT owner, object_name AS table_name, object_type AS table_type, obj_description(object_id, 'pg_class')::varchar AS comments
	FROM sys.all_tab_objects WHERE relkind IN ('r', 'p', 'v');

CREATE VIEW sys.all_col_comments AS
	SELECT o.owner, o.object_name AS table_name, sys.oracle_name(a.attname) AS column_name, col_description(o.object_id, a.attnum)::varchar AS comments
	FROM sys.all_tab_objects o JOIN pg_attribute a ON a.attrelid = o.object_id AND a.attnum > 0 AND NOT a.attisdropped
	WHERE o.relkind IN ('r', 'p', 'v');

GRANT USAGE ON SCHEMA sys TO PUBLIC;
GRANT SELECT ON ALL TABLES IN SCHEMA sys TO PUBLIC;
