-- Tables and rows of the MySql query engine example (Program.cs), for MySql / MariaDB.
CREATE TABLE Customers (
	CustomerId INT NOT NULL PRIMARY KEY,
	CompanyName VARCHAR(50) NOT NULL,
	Country VARCHAR(30) NULL
);
CREATE TABLE Orders (
	OrderId INT NOT NULL PRIMARY KEY,
	CustomerId INT NOT NULL,
	OrderDate DATETIME NOT NULL,
	Total DECIMAL(10,2) NOT NULL,
	FOREIGN KEY (CustomerId) REFERENCES Customers (CustomerId)
);
INSERT INTO Customers VALUES (1, 'Alfa Trading', 'Netherlands'), (2, 'Beta Foods', NULL);
INSERT INTO Orders VALUES
	(10, 1, '2024-01-15 10:00:00', 120.00),
	(11, 1, '2024-02-03 09:30:00', 75.50),
	(12, 2, '2024-02-10 14:00:00', 310.00),
	(13, 1, '2024-03-21 16:45:00', 42.25),
	(14, 1, '2024-04-02 11:15:00', 980.00);
