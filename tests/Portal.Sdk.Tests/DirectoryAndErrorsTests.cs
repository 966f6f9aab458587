/*
 * Checks three small contracts: how OrgUnitPathParser turns a distinguished name into an ordered
 * department path, which HTTP status and error code each PortalException type carries, and how the
 * API response envelopes serialize with System.Text.Json. The tests share no state and can run in
 * any order.
 */
using System.Text.Json;
using Portal.Contracts.Api;
using Portal.Contracts.Directory;
using Portal.Contracts.Errors;

namespace Portal.Sdk.Tests;

public class DirectoryAndErrorsTests
{
    [Fact]
    public void DepartmentPathFromDistinguishedName()
    {
        var dn = "CN=Ivanov,OU=Sales,OU=Moscow,OU=Acme,DC=corp,DC=local";

        // The OU parts come back outermost first, so reading right to left, and the CN and DC
        // parts are dropped.
        Assert.Equal(["Acme", "Moscow", "Sales"], OrgUnitPathParser.FromDistinguishedName(dn));
        // The department is trimmed of spaces and appended after the units.
        Assert.Equal(["Acme", "Moscow", "Sales", "Retail"], OrgUnitPathParser.BuildDepartmentPath(dn, " Retail "));
    }

    /// <summary>
    /// An escaped comma stays inside its unit. Units after an O= part are not in the path. Users is
    /// kept when no such part comes before it.
    /// </summary>
    [Theory]
    [InlineData(@"OU=R\,D,OU=Acme", new[] { "Acme", "R,D" })]
    [InlineData("CN=x,OU=Sales,O=Acme,OU=people,OU=Users,DC=corp", new[] { "Sales" })]
    [InlineData("OU=Users,OU=Acme", new[] { "Acme", "Users" })]
    public void DistinguishedNameRules(string dn, string[] expected) =>
        Assert.Equal(expected, OrgUnitPathParser.FromDistinguishedName(dn));

    /// <summary>
    /// The department is not appended when it matches the last unit without regard to case, as
    /// "sales" against Sales shows. A null name gives a path of the department alone, and a blank
    /// department adds nothing.
    /// </summary>
    [Theory]
    [InlineData("OU=Sales,OU=Acme", "sales", new[] { "Acme", "Sales" })]
    [InlineData(null, "Retail", new[] { "Retail" })]
    [InlineData("OU=Sales,OU=Acme", "  ", new[] { "Acme", "Sales" })]
    public void DepartmentIsAddedUnlessItEqualsTheLastUnit(string? dn, string department, string[] expected) =>
        Assert.Equal(expected, OrgUnitPathParser.BuildDepartmentPath(dn, department));

    /// <summary>
    /// The base PortalException itself maps to 500 and INTERNAL_ERROR, so only the subtypes give
    /// client statuses.
    /// </summary>
    public static TheoryData<PortalException, int, string> Errors => new()
    {
        { new PortalException("m"), 500, "INTERNAL_ERROR" },
        { new ValidationException("m", ["field"]), 400, "VALIDATION_ERROR" },
        { new UnauthorizedException(), 401, "UNAUTHORIZED" },
        { new ForbiddenException(), 403, "PERMISSION_DENIED" },
        { new NotFoundException(), 404, "NOT_FOUND" },
        { new ConflictException(), 409, "CONFLICT" },
        { new LockedException(), 423, "LOCKED" },
    };

    [Theory]
    [MemberData(nameof(Errors))]
    public void EachErrorHasItsStatusAndCode(PortalException error, int status, string code)
    {
        Assert.Equal(status, error.StatusCode);
        Assert.Equal(code, error.Code);
        // Details is expected to be non-null even where the constructor was given none.
        Assert.NotNull(error.Details);
    }

    [Fact]
    public void EnvelopesAreWrittenAsJson()
    {
        var error = new ValidationException("Bad title", ["title"]);

        // Meta is written as null rather than left out, and every property name is camelCase.
        Assert.Equal("""{"success":true,"data":[1,2],"meta":null}""",
            JsonSerializer.Serialize(new ApiSuccessResponse<int[]>(true, [1, 2])));
        Assert.Equal("""{"success":false,"error":{"code":"VALIDATION_ERROR","message":"Bad title","details":["title"],"correlationId":"c1"}}""",
            JsonSerializer.Serialize(new ApiErrorResponse(false, new ApiErrorBody(error.Code, error.Message, error.Details, "c1"))));
        // With only a code and a message, correlationId is left out entirely, while details is
        // still written as null.
        Assert.Equal("""{"code":"NOT_FOUND","message":"m","details":null}""",
            JsonSerializer.Serialize(new ApiErrorBody("NOT_FOUND", "m")));
    }
}
