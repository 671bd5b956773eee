-- The program's database (DocupagePro.mdb): the batch, its mapped fields and the entered values.
-- Yes/No fields: isChecked is BIT(1), read back as a Boolean; the four flags of the mapped fields
-- hold -1 for true, as Access stores them.

CREATE TABLE [Batch Data] (
	DocId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Batch_Folder VARCHAR(255),
	FileName VARCHAR(255),
	isChecked BIT(1)
);

CREATE TABLE [Mapped Fields] (
	Docushare_Property VARCHAR(255),
	Property_Label VARCHAR(255),
	DataType VARCHAR(50),
	Required SMALLINT,
	Include SMALLINT,
	Display SMALLINT,
	IsExpression SMALLINT,
	ExpressionValue TEXT
);

-- The code writes 1 for a true flag; Access stores -1, which the queries compare with.
CREATE TRIGGER [Mapped Fields Flags] BEFORE INSERT ON [Mapped Fields] FOR EACH ROW
	SET NEW.Required = -(NEW.Required <> 0), NEW.Include = -(NEW.Include <> 0),
		NEW.Display = -(NEW.Display <> 0), NEW.IsExpression = -(NEW.IsExpression <> 0);

CREATE TABLE [File Property Data] (
	DocID INT,
	Property_Label VARCHAR(255),
	Property_Value TEXT
);

CREATE TABLE [Mapped Properties to Load] (
	DocId INT,
	FileName VARCHAR(255),
	Docushare_Property VARCHAR(255),
	Property_Label VARCHAR(255),
	DataType VARCHAR(50),
	Required SMALLINT,
	Include SMALLINT,
	Display SMALLINT,
	IsExpression SMALLINT,
	ExpressionValue TEXT,
	ExpressionExpanded TEXT,
	Property_Value TEXT
);
