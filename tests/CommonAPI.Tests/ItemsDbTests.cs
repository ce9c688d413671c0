/*
 * Tests ItemsDb against a database chosen by domain, users, type and folder id. Inserted ids are
 * counted once and can be found. Each folder id keeps a separate count.
 */
using System;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class ItemsDbTests
    {
        [Fact]
        public void InsertedIdsAreCountedOnceAndFound()
        {
            // A new Guid gives a new database path on every run, so the count starts from zero.
            string folderId = Guid.NewGuid().ToString();
            LogGenerator objLogger = new LogGenerator("ItemsDbTest", "items-db-test");
            ItemsDb objItemsDb = new ItemsDb("test.com", "src", "des", TypeEnum.Drive, folderId, objLogger);
            // The expected count of 2 means the repeated "a" and the whitespace-only id add
            // nothing.
            foreach (string itemId in new[] { "a", "b", "a", " " })
            {
                objItemsDb.InsertItems(itemId);
            }

            Assert.Equal(2, objItemsDb.GetItemCount());
            Assert.True(objItemsDb.ItemExists("a"));
            Assert.False(objItemsDb.ItemExists("c"));
        }

        [Fact]
        public void AnotherFolderKeepsItsOwnCount()
        {
            LogGenerator objLogger = new LogGenerator("ItemsDbTest", "items-db-test");
            string folderA = Guid.NewGuid().ToString();
            string folderB = Guid.NewGuid().ToString();
            ItemsDb objItemsA = new ItemsDb("test.com", "src", "des", TypeEnum.Drive, folderA, objLogger);
            ItemsDb objItemsB = new ItemsDb("test.com", "src", "des", TypeEnum.Drive, folderB, objLogger);
            objItemsA.InsertItems("a");
            objItemsA.InsertItems("b");
            objItemsB.InsertItems("a");

            // Different folder ids must map to different database files; otherwise the counts 2
            // and 1 below would mix.
            Assert.NotEqual(PathHelper.GetDatabaseFilePath("test.com", "src", "des", TypeEnum.Drive, folderA),
                PathHelper.GetDatabaseFilePath("test.com", "src", "des", TypeEnum.Drive, folderB));
            Assert.Equal(2, objItemsA.GetItemCount());
            Assert.Equal(1, objItemsB.GetItemCount());
        }
    }
}
