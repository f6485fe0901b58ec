-- Work catalog of one company and period: production, stations, forms and their lookups.
CREATE TABLE WEBHOOK (
    URL NVARCHAR(500) NOT NULL,
    TOKEN NVARCHAR(500)
)
GO
