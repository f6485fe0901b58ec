-- SOLRETOR catalog: service parameters such as Api.Version.
CREATE TABLE AA_SERVICE_PARAMETERS (
    [Key] NVARCHAR(100) NOT NULL,
    [Value] NVARCHAR(100)
)
GO
