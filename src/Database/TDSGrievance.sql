-- Correction request (grievance) database: the correction types, the requests and their history.
CREATE TABLE CorrectionType (
    CorrectionTypeID INT NOT NULL PRIMARY KEY,
    GrievanceName VARCHAR(100) NOT NULL
);

CREATE TABLE Grievance (
    GrievanceID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Finyear INT NOT NULL,
    FormID INT NOT NULL,
    CorrectionTypeID INT NOT NULL,
    CustomerID VARCHAR(20) NOT NULL DEFAULT '',
    CustomerName VARCHAR(100) NOT NULL DEFAULT '',
    PAN VARCHAR(10) NOT NULL DEFAULT '',
    DeductionSlNO VARCHAR(20) NOT NULL DEFAULT '',
    Quarter INT NOT NULL DEFAULT 0,
    BranchCode VARCHAR(20) NOT NULL,
    CBSUpdate TINYINT(1) NULL,
    CBSTranID VARCHAR(50) NULL
);

CREATE TABLE GrievanceDescription (
    GrievanceDesID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    GrievanceID INT NOT NULL,
    Status INT NOT NULL,
    Description TEXT NOT NULL,
    CorrFileReff VARCHAR(500) NOT NULL DEFAULT '',
    UserName VARCHAR(50) NOT NULL,
    DesDateTime DATETIME NOT NULL,
    KEY (GrievanceID)
);

-- Types 5, 6 and 7 are for Form 24Q only; type 1 takes no quarter.
INSERT INTO CorrectionType (CorrectionTypeID, GrievanceName) VALUES
    (1, 'Deductor Details'),
    (2, 'Deductee PAN'),
    (3, 'Challan Details'),
    (4, 'Deduction Amount'),
    (5, 'Salary Details'),
    (6, 'Chapter VI-A Deductions'),
    (7, 'Perquisites');
