-- The tables of the MuchHonour, BelroVex and GreatFreeLoveToo databases: run it in each.
CREATE TABLE IF NOT EXISTS account (
    AccountID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Username VARCHAR(100) NOT NULL,
    Email VARCHAR(255) NOT NULL,
    IsBall INT NOT NULL DEFAULT 0,
    IsDeleted INT NOT NULL DEFAULT 0,
    RecvBallDate DATETIME NULL
);

CREATE TABLE IF NOT EXISTS emailqueue (
    EmailQueueID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ToAddress VARCHAR(255) NOT NULL,
    Subject VARCHAR(255) NOT NULL,
    Body TEXT NOT NULL,
    IsSent INT NOT NULL DEFAULT 0
);
