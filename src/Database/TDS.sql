-- Main TDS database: branches, the users of the sign-in stand-in, and the deductees.
CREATE TABLE CompanyBranch (
    BranchID INT NOT NULL PRIMARY KEY,
    Code VARCHAR(20) NOT NULL,
    IsZORO TINYINT(1) NOT NULL DEFAULT 0,
    ParentBranchID INT NULL
);

CREATE TABLE Users (
    UserName VARCHAR(50) NOT NULL PRIMARY KEY,
    BranchID INT NOT NULL,
    IsSuperAdmin TINYINT(1) NOT NULL DEFAULT 0,
    IsBranchAdmin TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE Deductee (
    BranchID INT NOT NULL,
    CustomerID VARCHAR(20) NOT NULL,
    Name VARCHAR(100) NOT NULL,
    PAN CHAR(10) NOT NULL,
    IsEmployee TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (BranchID, CustomerID)
);

INSERT INTO CompanyBranch (BranchID, Code, IsZORO, ParentBranchID) VALUES
    (1, 'BR001', 0, 3),
    (2, 'BR002', 0, 3),
    (3, 'RO001', 1, NULL);

INSERT INTO Users (UserName, BranchID, IsSuperAdmin, IsBranchAdmin) VALUES
    ('clerk1', 1, 0, 0),
    ('admin1', 1, 0, 1),
    ('admin2', 1, 0, 1),
    ('superadmin', 1, 1, 0),
    ('clerk2', 2, 0, 0),
    ('roclerk', 3, 0, 0);

INSERT INTO Deductee (BranchID, CustomerID, Name, PAN, IsEmployee) VALUES
    (1, 'E1001', 'Anil Kumar', 'ABCPK1234A', 1),
    (1, 'E1002', 'Anita Desai', 'ABCPD2345B', 1),
    (1, 'C1001', 'Anand Traders', 'AAAFA3456C', 0),
    (1, 'C1002', 'Apex Stores', 'AAAFA4567D', 0),
    (2, 'E2001', 'Arjun Rao', 'ABCPR5678E', 1),
    (2, 'C2001', 'Asha Textiles', 'AAAFA6789F', 0);
