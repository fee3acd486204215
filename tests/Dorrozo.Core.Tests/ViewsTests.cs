/*
 * Checks that Views.GetStaticPropertyValues maps the name of each public static string field of
 * Views to that field's own string, and that each script is a CREATE VIEW or CREATE PROCEDURE.
 */
using System.Linq;
using System.Reflection;
using Dorrozo.Core.Helpers;
using Xunit;

namespace Dorrozo.Core.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void HerAlanAdiylaVeBetigiyleListelenir()
        {
            var betikler = Views.GetStaticPropertyValues();
            var alanlar = typeof(Views).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(string)).ToList();

            // The count is fixed at 22, so adding or removing a script field requires updating
            // this number.
            Assert.Equal(22, betikler.Count);
            Assert.Equal(alanlar.Select(f => f.Name).OrderBy(a => a), betikler.Keys.OrderBy(a => a));
            foreach (var alan in alanlar)
            {
                // Assert.Same checks reference identity, so each value must be the field's own
                // string, not an equal copy.
                Assert.Same(alan.GetValue(null), betikler[alan.Name]);
            }
            // Leading whitespace before CREATE is allowed.
            Assert.All(betikler.Values, b => Assert.Matches(@"^\s*CREATE (VIEW|PROCEDURE) ", b));
            Assert.StartsWith("CREATE VIEW KasaBakiye AS", betikler["KasaBakiye"].Trim());
            Assert.StartsWith("CREATE PROCEDURE SP_FinansRaporu_HurdaSatis", betikler["SP_FinansRaporu_HurdaSatis"].Trim());
        }
    }
}
