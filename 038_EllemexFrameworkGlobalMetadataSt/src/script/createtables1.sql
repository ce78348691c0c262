CREATE TABLE IF NOT EXISTS Configuration (
    VKey TEXT PRIMARY KEY NOT NULL,
    VValue TEXT
);

CREATE TABLE IF NOT EXISTS ExtractorVersionHistory (
    ExtractorVersion INTEGER NOT NULL,
    FixedContent BLOB
);

CREATE TABLE IF NOT EXISTS MediaObject (
    PKMediaObject INTEGER PRIMARY KEY AUTOINCREMENT,
    ObjectId TEXT NOT NULL UNIQUE,
    IsDeleted INTEGER,
    LastChangedIndex INTEGER,
    Metadata BLOB,
    Size INTEGER,
    FileModificationTime INTEGER,
    IsPoisoned INTEGER,
    IsLimitedByLicense INTEGER,
    ExtractedFields BLOB,
    DeletedFields BLOB,
    SourceTypes BLOB,
    ExtractorVersion INTEGER
);

CREATE INDEX IF NOT EXISTS IX_MediaObject_LastChangedIndex ON MediaObject (LastChangedIndex);

PRAGMA user_version = 1;
