using System.Linq;
using Example;
using Grasshopper.Kernel;
using Xunit;

namespace CanvasUtilities.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void LoadingTheLibraryFindsItsInfoAndThreeComponentsWithDistinctIds()
        {
            Assert.False(string.IsNullOrEmpty(Host.Info.Name));
            Assert.NotEqual(System.Guid.Empty, Host.Info.Id);
            // Each component type must construct without arguments; Grasshopper tells components
            // apart by ComponentGuid, so the three must differ.
            var ids = Host.ComponentTypes.Select(t => ((GH_Component)System.Activator.CreateInstance(t)).ComponentGuid).ToList();
            Assert.Equal(3, ids.Count);
            Assert.Equal(3, ids.Distinct().Count());
        }
    }
}
