/*
 * Gives each test its own SQLite file in a fresh temp folder, built by running a SQL script, and
 * offers an OLE DB connection string naming that file. Tests seed or check rows through Execute
 * and Scalar, each of which opens a new SQLite connection. The forms and printers under test reach
 * the same file through the connection string. Dispose removes the folder and everything in it.
 * The constants are the scripts the tests build from.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace DataForms.Tests
{
	/// <summary>An SQLite file in a temp folder, standing in for an .mdb file, built from SQL.</summary>
	public sealed class TestDatabase : IDisposable
	{
		/// <summary>
		/// The folder is unique per instance, so no two instances share files and Dispose deletes
		/// only this instance's files.
		/// </summary>
		public readonly string Folder;
		/// <summary>
		/// The file name ends in .mdb by default although the file is SQLite; the SQL-login test
		/// passes Salon.db instead.
		/// </summary>
		public readonly string FileName;

		public TestDatabase(string sql, string fileName = "test.mdb")
		{
			// The N format gives 32 hex digits without hyphens.
			Folder = Path.Combine(Path.GetTempPath(), "dataforms-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			FileName = Path.Combine(Folder, fileName);
			// The whole script, with several statements, runs in one ExecuteNonQuery call.
			Execute(sql);
		}

		public string ConnectionString
		{
			// This is the Jet OLE DB form that the code under test takes, while Execute and Scalar
			// go to SQLite directly.
			get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileName; }
		}

		public void Execute(string sql)
		{
			// A new connection is opened per call and closed by the using block, so no connection
			// stays open on the file between calls.
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + FileName))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
				{
					command.ExecuteNonQuery();
				}
			}
		}

		public object Scalar(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + FileName))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
				{
					// SQLite returns integer results such as COUNT(*) as a long, which is why the
					// tests compare with 0L and 1L.
					return command.ExecuteScalar();
				}
			}
		}

		public void Dispose()
		{
			// DirectoryNotFoundException derives from IOException, so a test that has already
			// deleted the folder still disposes quietly, and a folder still in use is left behind
			// without failing.
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}

		/// <summary>
		/// Clients and their orders: a declared foreign key, a composite key, NOT NULL columns, a
		/// unique index and a bit column with a default.
		/// </summary>
		public const string Shop = @"
CREATE TABLE Klijenti (Sifra INT PRIMARY KEY, PrezimeIme VARCHAR(50) NOT NULL, Oib VARCHAR(11) NOT NULL, Aktivan BIT NOT NULL DEFAULT 1);
CREATE UNIQUE INDEX UX_Klijenti_Oib ON Klijenti(Oib);
CREATE TABLE Narudzbe (Klijent INT NOT NULL, Broj INT NOT NULL, Opis VARCHAR(30), Datum DATETIME, Iznos DECIMAL(10,2),
  PRIMARY KEY (Klijent, Broj), FOREIGN KEY (Klijent) REFERENCES Klijenti(Sifra));
INSERT INTO Klijenti VALUES (1, 'Horvat Ana', '11111111111', 1);
INSERT INTO Klijenti VALUES (2, 'Babic Ivo', '22222222222', 0);
INSERT INTO Narudzbe VALUES (1, 1, 'prva', '2026-01-05T10:00:00', 12.50);
INSERT INTO Narudzbe VALUES (1, 2, 'druga', '2026-02-06T11:00:00', 7.25);
INSERT INTO Narudzbe VALUES (2, 1, 'treca', NULL, 3);";

		/// <summary>Documents with their lines, a partner and an article per line.</summary>
		public const string Documents = @"
CREATE TABLE Partneri (Sifra INT PRIMARY KEY, Naziv VARCHAR(50) NOT NULL);
CREATE TABLE Artikli (Sifra INT PRIMARY KEY, Naziv VARCHAR(50) NOT NULL);
CREATE TABLE Dokumenti (Broj INT PRIMARY KEY, Datum DATETIME, Partner INT NOT NULL REFERENCES Partneri(Sifra), Napomena VARCHAR(50));
CREATE TABLE Stavke (Broj INT NOT NULL REFERENCES Dokumenti(Broj), RedniBroj INT NOT NULL, Artikl INT NOT NULL REFERENCES Artikli(Sifra),
  Kolicina DECIMAL(10,2), PRIMARY KEY (Broj, RedniBroj));
INSERT INTO Partneri VALUES (1, 'Kupac'), (2, 'Dobavljac');
INSERT INTO Artikli VALUES (1, 'Sampon'), (2, 'Gel');
INSERT INTO Dokumenti VALUES (1, '2026-12-01T00:00:00', 1, 'prvi'), (2, '2026-12-02T00:00:00', 2, 'drugi');
INSERT INTO Stavke VALUES (1, 1, 1, 2), (1, 2, 2, 1), (2, 1, 1, 4);";

		/// <summary>A salon's bookings: clients, stylists and time slots, and attachments.</summary>
		public const string Salon = @"
CREATE TABLE Klijenti (Sifra INT PRIMARY KEY, PrezimeIme VARCHAR(50) NOT NULL, Telefon VARCHAR(20), Aktivan BIT NOT NULL DEFAULT 1);
CREATE TABLE Stilisti (Sifra INT PRIMARY KEY, Ime VARCHAR(30) NOT NULL);
CREATE TABLE Termini (Sifra INT PRIMARY KEY, VrijemeOdDo VARCHAR(20) NOT NULL);
CREATE TABLE Narudzbe (Sifra INT PRIMARY KEY, Klijent INT NOT NULL REFERENCES Klijenti(Sifra),
  Termin INT NOT NULL REFERENCES Termini(Sifra), Stilist INT NOT NULL REFERENCES Stilisti(Sifra), Napomena VARCHAR(100), Datum DATETIME);
CREATE TABLE Privitci (Sifra INT PRIMARY KEY, Naziv VARCHAR(50) NOT NULL, Path VARCHAR(200));
INSERT INTO Klijenti VALUES (1, 'Horvat Ana', '091111', 1), (2, 'Babic Ivo', '092222', 1), (3, 'Kovac Maja', NULL, 0);
INSERT INTO Stilisti VALUES (1, 'Lana'), (2, 'Petra');
INSERT INTO Termini VALUES (1, '09:00-10:00'), (2, '10:00-11:00'), (3, '11:00-12:00');
INSERT INTO Narudzbe VALUES (1, 1, 1, 1, 'sisanje', '2026-12-01T09:00:00'), (2, 2, 1, 2, NULL, NULL), (3, 3, 2, 1, 'bojanje', NULL);
INSERT INTO Privitci VALUES (1, 'Cjenik', '/tmp/cjenik.txt');";
	}
}
