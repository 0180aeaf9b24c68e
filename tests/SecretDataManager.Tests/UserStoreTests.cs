/*
 * Checks the user store round trip: a user added through WithUser is read back by a new
 * UserManager with the password not stored in plain text, the store file is used when the registry
 * value is gone, and a plain XML file gives no SDM header.
 */
using System.IO;
using FormsLibrary;
using Xunit;

namespace SecretDataManager.Tests
{
    [Collection("Store")]
    public class UserStoreTests
    {
        [Fact]
        public void AddedUserIsReadBackByANewUserManager()
        {
            GlobalVars gVars = TestStore.WithUser("alice", "secret");

            UserManager again = new UserManager(new GlobalVars());

            Assert.True(again.hasCurrentUser());
            Assert.Equal("alice", again.GetCurrentValue("user_name"));
            Assert.NotEqual("secret", again.GetCurrentValue("password"));
        }

        [Fact]
        public void StoreFileIsReadWhenTheRegistryHasNone()
        {
            GlobalVars gVars = TestStore.WithUser("bob", "pw");
            // Only the registry value is removed; the local store file written by AddNewUser
            // stays.
            TestStore.DeleteRegistryStore();

            Assert.Equal("bob", new UserManager(new GlobalVars()).GetCurrentValue("user_name"));
        }

        [Fact]
        public void APlainFileHasNoHeader()
        {
            string plain = Path.Combine(TestStore.NewFolder(), "plain.sdm");
            File.WriteAllText(plain, "<users />");

            Assert.Null(new IOUtility(null).ReadSDMHeader(plain));
        }
    }
}
