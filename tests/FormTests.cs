/*
 * Checks how the entry form follows the chosen form: which correction types it offers, which
 * autocomplete method the page calls, what those methods return for each branch, and how a name
 * picked from a suggestion is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Jalsano.TDS.Tests
{
    public class FormTests
    {
        [Fact]
        public void TheFormChoosesTheCorrectionTypesAndTheKindOfCustomerOffered()
        {
            Site site = Site.SignIn("clerk1");
            // The list is posted as its own postback, so the page rebuilds the type list without
            // saving.
            site.Post(new Dictionary<string, string> { { "ddlGrievanceForm", "2" } }, target: Site.Prefix + "ddlGrievanceForm");
            Assert.Equal(new[] { "-1", "1", "2", "3", "4" }, site.Options("ddlSelectionType").Select(o => o.Item1));
            Assert.Contains("AutoComplete.asmx/GetAllNonEmployeeBranch", site.Html);
            site.Post(new Dictionary<string, string> { { "ddlGrievanceForm", "1" } }, target: Site.Prefix + "ddlGrievanceForm");
            Assert.Equal(new[] { "-1", "1", "2", "3", "4", "5", "6", "7" }, site.Options("ddlSelectionType").Select(o => o.Item1));
            Assert.Contains("AutoComplete.asmx/GetAllEmployeeBranch", site.Html);
        }

        [Fact]
        public void TheAutoCompleteOffersOnlyThatKindOfDeducteeOfTheUsersBranch()
        {
            // ASP.NET script services wrap the result in a d property, and each name carries the
            // customer id in brackets.
            Assert.Equal("{\"d\":[\"Anil Kumar (E1001)\",\"Anita Desai (E1002)\"]}",
                Site.SignIn("clerk1").PostJson("AutoComplete.asmx/GetAllEmployeeBranch", "{\"prefixText\":\"A\",\"count\":10}"));
            // count caps the result: one match is asked for and one is given.
            Assert.Equal("{\"d\":[\"Anand Traders (C1001)\"]}",
                Site.SignIn("clerk1").PostJson("AutoComplete.asmx/GetAllNonEmployeeBranch", "{\"prefixText\":\"A\",\"count\":1}"));
            // clerk2 gets a customer of its own branch.
            Assert.Equal("{\"d\":[\"Asha Textiles (C2001)\"]}",
                Site.SignIn("clerk2").PostJson("AutoComplete.asmx/GetAllNonEmployeeBranch", "{\"prefixText\":\"As\",\"count\":10}"));
        }

        [Fact]
        public void ARequestSavedFromASuggestionStoresTheNameWithoutTheCustomerId()
        {
            Site site = Site.SignIn("clerk1");
            string name = "Suggested" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Requests.Raise(site, name + " (E1001)");
            Requests.Search(site, name);
            // The cell holds the name followed by one trailing space where the bracketed id was
            // cut off.
            Assert.Contains("<td>" + name + " </td>", site.Html);
            Assert.DoesNotContain("<td>" + name + " (E1001)", site.Html);
        }
    }
}
