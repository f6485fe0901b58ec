-- Stand-in for the LOGO ERP catalog (LOGO_CS): only the tables and columns this API reads, firm 001.
CREATE TABLE L_CAPIFIRM (
    NR SMALLINT
)
GO
