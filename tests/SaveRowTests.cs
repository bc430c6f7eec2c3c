using System.IO;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

public class SaveRowTests
{
	[Fact]
	public void CardRowTakesItsDefaultAndIsUpdatedByKey()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "save-row-" + System.Guid.NewGuid());
		var db = new GameObject("db").AddComponent<SimpleSQLManager>();
		db.CreateTable<CardData>();
		db.Execute("INSERT INTO CardData (ID) VALUES (?)", 3);
		Assert.Equal(0, db.Query<CardData>("SELECT * FROM CardData WHERE ID = ?", 3).Single().IHave);

		db.UpdateTable(new CardData { ID = 3, IHave = 2 });
		Assert.Equal(2, db.Query<CardData>("SELECT * FROM CardData WHERE ID = ?", 3).Single().IHave);
		db.Close();
	}
}
