using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace LANBERO.SQL.Persistence.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(global::SQL.Persistence.DbContextBase))]
    [Migration("20241016201818_DBRefresh202410161805")]
    public partial class DBRefresh202410161805 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
