/*
 * Unit checks of GetParam, CiqRegNo and EntRegNo, run against an ini file written here and
 * databases seeded through Host.Databases.
 */
using System.IO;
using module81;
using Xunit;

namespace tests
{
	// The rules the jobs rest on: the ini reader, the Jet replacement and the enterprise lookup.
	public class RuleTests
	{
		[Fact]
		public void IniReadValueGivesEmptyForAMissingFileSectionOrKey()
		{
			string path = Path.Combine(Host.Folder, "rules.ini");
			// Section and key are matched without regard to case and the spaces around '=' are
			// dropped, as the first assertion reads URL through lower-case names.
			File.WriteAllText(path, "[WEBSERVICE]\r\nURL = http://127.0.0.1/Receipt.asmx\r\n[Explain]\r\nVisible=1\r\n");

			Assert.Equal("http://127.0.0.1/Receipt.asmx", new GetParam(path).IniReadValue("webservice", "url"));
			Assert.Equal("", new GetParam(path).IniReadValue("Explain", "URL"));
			Assert.Equal("", new GetParam(path).IniReadValue("Other", "Visible"));
			// A missing file gives empty text rather than an exception.
			Assert.Equal("", new GetParam(path + ".missing").IniReadValue("Explain", "Visible"));
		}

		[Fact]
		public void JetReplacementRunsTopAndBindsParametersByPosition()
		{
			// R1 is inserted second but is the one returned, and the result joins its area and
			// number as 440100:R1.
			Host.Databases("", "INSERT INTO OriS_Multi_DefaultInfo VALUES('R2','乙公司','440300',2),('R1','甲公司','440100',1);");
			string regNo, corp;

			Assert.True(new CiqRegNo().GetEntRegNo(out regNo, out corp));
			Assert.Equal("440100:R1", regNo);
			Assert.Equal("甲公司", corp);
			Assert.Equal("440300", new CiqRegNo().GetEntRegAreaCode("R2"));
		}

		[Fact]
		public void GetEntInfoFindsTheKindOrNothingAndFailsWithoutTheDatabase()
		{
			string file = Path.Combine(Host.Folder, "module10", "database.mdb");
			string regNo, name;
			Host.Databases("INSERT INTO CiqS_Ent_Info VALUES(1,'4400900001','甲公司');", "");

			Assert.True(new EntRegNo().GetEntInfo(1, out regNo, out name));
			Assert.Equal(new[] { "4400900001", "甲公司" }, new[] { regNo, name });

			// A kind with no row still returns true, with both outputs empty.
			Assert.True(new EntRegNo().GetEntInfo(2, out regNo, out name));
			Assert.Equal(new[] { "", "" }, new[] { regNo, name });

			// Jet refuses a missing file rather than making an empty one.
			File.Delete(file);
			Assert.False(new EntRegNo().GetEntInfo(1, out regNo, out name));
			Assert.Equal(new[] { "", "" }, new[] { regNo, name });
			Assert.False(File.Exists(file));
		}
	}
}
