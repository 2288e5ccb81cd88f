using System;
using System.ComponentModel;
using App.Reporting;
using Xunit;

namespace LivePolling.Tests.Platform
{
    public class LicenceTests
    {
        private const string Secret = "c2VjcmV0LWtleQ==";

        [Fact]
        public void AnUnlicensedStoreIsRefusedAndHasNoFeature()
        {
            ComStateStore store = new ComStateStore(Secret);
            Assert.False(store.Verify());
            Assert.False(store.HasFeature(Capabilities.Bit0, true));
            Assert.False(store.IsBitSet(1, true));
            Assert.False(store.IsActivated());
        }

        [Fact]
        public void AMalformedKeyIsNotStoredAndAWellFormedOneStillFailsTheCheck()
        {
            ComStateStore store = new ComStateStore(Secret);
            Assert.ThrowsAny<Exception>(() => store.LastResult = "not a key");
            Assert.Null(store.LastResult);

            store.LastResult = new string('A', 24);
            Assert.Equal(new string('A', 24), store.LastResult);
            Assert.False(store.Verify());
        }

        [Fact]
        public void WithoutTheLicenceServerActivationIsRefusedAndTheGoOnDefaultsStay()
        {
            ComStateStore store = new ComStateStore(Secret);
            Assert.False(store.TryReadToken("token", null));
            Assert.False(store.IsLicenseApproved());
            Assert.NotNull(store.GetActivationError());
            Assert.Equal(ResultStatus.Failed, store.Fetch("123"));
            Assert.False(store.TryImportLicense("AAAAAAAAAAAAAAAAAAAAAAAA"));
            // These checks let the program go on when the server cannot be reached.
            Assert.True(store.ReadBoolSetting());
            Assert.Equal(int.MaxValue, store.ReadIntSetting());
            Assert.False(store.IsLicenseRevoked());
        }

        private class SavedKeyContext : LicenseContext
        {
            public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
            {
                return "not a key";
            }
        }

        [Fact]
        public void TheLicenceProviderRefusesAMalformedSavedKeyAndHasNoKeyOfItsOwn()
        {
            ComStateStore store = new ComStateStore(Secret);
            TrialLicenseProvider.Register(typeof(LicenceTests), store);
            TrialLicenseProvider provider = new TrialLicenseProvider();
            Assert.Null(provider.GetLicense(new SavedKeyContext(), typeof(LicenceTests), null, false));

            License licence = provider.GetLicense(LicenseManager.CurrentContext, typeof(LicenceTests), null, false);
            Assert.Null(licence.LicenseKey);
            Assert.False(store.Verify());
        }

        [Fact]
        public void AFailedOperationIsReportedAsKindFive()
        {
            Assert.Equal(5, ResponseKind.FromKind(5).Kind);
            Assert.Throws<ArgumentException>(() => ResponseKind.FromKind(ResponseKind.Numeric));
        }
    }
}
