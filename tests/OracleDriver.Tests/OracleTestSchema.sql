-- The test database of the Oracle driver's tests, made in PostgreSQL after stubs/Oracle.DataAccess/OracleDictionary.sql (.ci/run runs both):
-- the owners SALES and HR, with tables with a primary key, a unique constraint and foreign keys (one to HR's table), a view, a sequence
-- and a function returning a ref cursor with in and out parameters, with table and column comments.
DROP SCHEMA IF EXISTS sales CASCADE;
DROP SCHEMA IF EXISTS hr CASCADE;
CREATE SCHEMA hr;
CREATE SCHEMA sales;

CREATE TABLE hr.employee
(
	employee_id integer NOT NULL CONSTRAINT pk_employee PRIMARY KEY,
	full_name varchar(100) NOT NULL,
	manager_id integer NULL CONSTRAINT fk_employee_manager REFERENCES hr.employee (employee_id)
);
COMMENT ON TABLE hr.employee IS 'The employees';

CREATE TABLE sales.customer
(
	customer_id integer NOT NULL CONSTRAINT pk_customer PRIMARY KEY,
	company_name varchar(80) NOT NULL,
	email varchar(120) NULL,
	CONSTRAINT uc_customer_email UNIQUE (email)
);
COMMENT ON TABLE sales.customer IS 'The customers';
COMMENT ON COLUMN sales.customer.company_name IS 'The name of the customer''s company';

CREATE TABLE sales.sales_order
(
	order_id integer NOT NULL CONSTRAINT pk_sales_order PRIMARY KEY,
	customer_id integer NOT NULL CONSTRAINT fk_sales_order_customer REFERENCES sales.customer (customer_id),
	order_date date NOT NULL,
	total numeric(12, 2) NULL,
	sold_by integer NULL CONSTRAINT fk_sales_order_employee REFERENCES hr.employee (employee_id)
);

CREATE VIEW sales.customer_orders AS
	SELECT c.customer_id, c.company_name, o.order_id, o.order_date
	FROM sales.customer c JOIN sales.sales_order o ON o.customer_id = c.customer_id;

CREATE SEQUENCE sales.order_seq START WITH 1000;

CREATE FUNCTION sales.get_customer_orders(p_customer_id integer, OUT p_order_count integer, OUT p_orders refcursor)
	LANGUAGE plpgsql AS $$
BEGIN
	SELECT count(*) INTO p_order_count FROM sales.sales_order WHERE customer_id = p_customer_id;
	OPEN p_orders FOR SELECT * FROM sales.sales_order WHERE customer_id = p_customer_id;
END
$$;
