/*
 * Applies an Entity Framework Core migration to SQL Server. Going forward, it adds descriptions to
 * many tables and columns, adds a nullable three-character column to tran_detail, and puts a
 * unique index on tran_type.code. Rolling back removes those descriptions, drops the column and
 * drops the index. EF Core picks Up or Down and orders migrations by the id in the Migration
 * attribute. Within each method the calls become SQL statements run in the order written, so a
 * later call on a table or column sees what the earlier one left. Down must undo Up closely, since
 * anything Up adds and Down leaves in place survives a rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250414125947_FixCodeUniqueIndexInTerminalType")]
    public partial class FixCodeUniqueIndexInTerminalType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Passing comment with no oldComment tells the generator the table had no description
            // before. On SQL Server, EF Core keeps table and column comments in the MS_Description
            // extended property, so this call adds that property and drops nothing. If the table
            // already had one, the add would fail.
            migrationBuilder.AlterTable(
                name: "version",
                comment: "Schema Version information");

            // A later call in this method restates this same text with it as oldComment. That
            // makes the generator drop this description and add it again, leaving the text
            // unchanged.
            migrationBuilder.AlterTable(
                name: "user",
                comment: "Renamed users");

            // tran_type gets this description now and a reworded one further down. The later call
            // names this text as oldComment, so the generator drops it before adding the new text.
            // Adding a second MS_Description to the same table without that drop would fail.
            migrationBuilder.AlterTable(
                name: "tran_type",
                comment: "Transaction Type master table");

            migrationBuilder.AlterTable(
                name: "subscribe",
                comment: "Bank Account howeever merchant views it");

            migrationBuilder.AlterTable(
                name: "printers",
                comment: "Printers at any level. Identify what to print and via which formatter before printing");

            migrationBuilder.AlterTable(
                name: "prefix_data",
                comment: "Track Prefix per Terminal Types owned per merchant");

            // Table descriptions are free text and are not checked against the schema. Changing
            // any of these strings changes only the stored description, not the table.
            migrationBuilder.AlterTable(
                name: "platform_user",
                comment: "Should have been column. Note the useId here");

            migrationBuilder.AlterTable(
                name: "payment_option",
                comment: "How Bank Account table");

            migrationBuilder.AlterTable(
                name: "outlet_user",
                comment: "User by outlet. Not sure why this was implemented at all");

            migrationBuilder.AlterTable(
                name: "merchant_biller",
                comment: "Banks, Card Companies, Mobile Money that merchant has account with");

            migrationBuilder.AlterTable(
                name: "master_policies",
                comment: "Currently not used. Implement host setting policy before transaction occurs at all levels");

            migrationBuilder.AlterTable(
                name: "master_fee",
                comment: "Commonly used for middleware, transaction type, or biller");

            migrationBuilder.AlterTable(
                name: "machine_otp",
                comment: "OTPs, not sure of the PK status and why has machine_id also used as FK");

            migrationBuilder.AlterTable(
                name: "locations",
                comment: "Table to host locations including hierarchical ones via value of type related to value");

            migrationBuilder.AlterTable(
                name: "host_fee",
                comment: "Attach fee before trancsaction");

            migrationBuilder.AlterTable(
                name: "help_media",
                comment: "Currently under merchant_id as part of policy. Can be platform, merchant, outlet, or terminal");

            migrationBuilder.AlterTable(
                name: "feature",
                comment: "Should have been a column");

            // Unlike most calls around it, this one passes oldComment. The existing description on
            // merchant_terminal is dropped and replaced with the new wording, and Down swaps the
            // two texts back.
            migrationBuilder.AlterTable(
                name: "merchant_terminal",
                comment: "One of most used, stores terminal information",
                oldComment: "One one most used, stores terminal information");

            migrationBuilder.AlterTable(
                name: "file_upload",
                comment: "To be abandoned. Unrelated file uploads");

            migrationBuilder.AlterTable(
                name: "file_info",
                comment: "File Upload information");

            migrationBuilder.AlterTable(
                name: "fees_tran_type",
                comment: "Fees by transaction type");

            migrationBuilder.AlterTable(
                name: "fee_type",
                comment: "Currently not used. Soon to replace constant and other FeeTypeCode base fees");

            migrationBuilder.AlterTable(
                name: "fee_setup_temp",
                comment: "Not used");

            migrationBuilder.AlterTable(
                name: "fee_master",
                comment: "Not used");

            migrationBuilder.AlterTable(
                name: "external_login",
                comment: "Email logins, not one tied to a provider like Facebook, Google");

            migrationBuilder.AlterTable(
                name: "device_token",
                comment: "Firebase token");

            migrationBuilder.AlterTable(
                name: "currency",
                comment: "Currency, not used");

            migrationBuilder.AlterTable(
                name: "country",
                comment: "Country, not used");

            migrationBuilder.AlterTable(
                name: "config",
                comment: "Config, on top of the Env");

            migrationBuilder.AlterTable(
                name: "commproduct",
                comment: "Commissions product table, currently not in use");

            migrationBuilder.AlterTable(
                name: "commclass",
                comment: "Commissions class, currently not in use");

            migrationBuilder.AlterTable(
                name: "cms",
                comment: "CMS contents");

            // The tables from here down to tran_detail get a first description. Down later removes
            // each of them by passing the same text as oldComment.
            migrationBuilder.AlterTable(
                name: "merchant_terminal_type",
                comment: "Terminal Type, completely dynamic as assigned to terminal and middleware");

            // tran_detail's description is set here and reworded by a later call in this method.
            // Down first reverts the rewording and then drops the description.
            migrationBuilder.AlterTable(
                name: "tran_detail",
                comment: "Part of transaction transaction detail, like maka payment, 3rd party code, terminal response info, currency");

            // Only the comment differs between the new and old arguments; type, precision and
            // nullability are restated with the same values. decimal(10,0) keeps whole numbers of
            // up to ten digits, so 9,999,999,999 is the largest positive value and a value like
            // 12.5 cannot keep its fraction. A second call further down rewords this comment
            // again.
            migrationBuilder.AlterColumn<decimal>(
                name: "share_amt",
                table: "tran_detail",
                type: "decimal(10,0)",
                precision: 10,
                nullable: true,
                comment: "Rename to 2nd party amount?",
                oldClrType: typeof(decimal),
                oldType: "decimal(10,0)",
                oldPrecision: 10,
                oldNullable: true,
                oldComment: "CASH-IN,CASH-OUT commission");

            // The column is added as nullable with no default, so every row already in tran_detail
            // gets NULL and the statement needs no value for them. char(3) is fixed length: a
            // value like ABC fills it exactly, while AB is stored padded with one trailing space.
            migrationBuilder.AddColumn<char>(
                name: "currency_col",
                table: "tran_detail",
                type: "char(3)",
                maxLength: 3,
                nullable: true,
                comment: "Should have been here instead of maka_tran");

            // A later call extends this description, naming this exact text as oldComment so the
            // first version is dropped before the longer one is added.
            migrationBuilder.AlterTable(
                name: "user_invite",
                comment: "Not sure if still in use for merchant or platform level. Not in Migrations.PostgreSql (which might be used by PfmUserAdmin)");

            migrationBuilder.AlterTable(
                name: "terminal_product",
                comment: "To be deleted");

            // This description is restated further down with itself as oldComment, which drops it
            // and adds the same text back.
            migrationBuilder.AlterTable(
                name: "tran_type_physical",
                comment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters");

            // Only the column comment changes here. The column stays a nullable uniqueidentifier,
            // so existing Guid values and NULLs are not touched by the new and old arguments.
            migrationBuilder.AlterColumn<Guid>(
                name: "tran_type_physical_id",
                table: "transaction_param",
                type: "uniqueidentifier",
                nullable: true,
                comment: "Derived from TranType",
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true,
                oldComment: "Derived from transaction type master");

            // oldComment must name the text set earlier in this method, because this call replaces
            // that description. Down reverses the two texts in one call and later drops the
            // description entirely.
            migrationBuilder.AlterTable(
                name: "tran_type",
                comment: "Transaction Type table",
                oldComment: "Transaction Type master table");

            migrationBuilder.AlterTable(
                name: "tran_info",
                comment: "Metadata or tran_info table. Joins to the controller. Sort of a log table");

            // The new text differs from the earlier one only in joining two words with an
            // underscore. Down restores the spaced wording before it removes the description.
            migrationBuilder.AlterTable(
                name: "tran_detail",
                comment: "Part of transaction transaction detail, like maka_payment, 3rd party code, terminal response info, currency",
                oldComment: "Part of transaction transaction detail, like maka payment, 3rd party code, terminal response info, currency");

            // This restates the column just added, with identical type, length, nullability and
            // comment, so the end state of currency_col is the same as after the add alone. It has
            // to stay after AddColumn, since the column does not exist before that.
            migrationBuilder.AlterColumn<char>(
                name: "currency_col",
                table: "tran_detail",
                type: "char(3)",
                maxLength: 3,
                nullable: true,
                comment: "Should have been here instead of maka_tran",
                oldClrType: typeof(char),
                oldType: "char(3)",
                oldMaxLength: 3,
                oldNullable: true,
                oldComment: "Should have been here instead of maka_tran");

            // This is the second rewording of the share_amt comment; oldComment is the text set by
            // the first one. Down goes straight from this final text back to the original wording,
            // skipping the middle one.
            migrationBuilder.AlterColumn<decimal>(
                name: "share_amt",
                table: "tran_detail",
                type: "decimal(10,0)",
                precision: 10,
                nullable: true,
                comment: "Rename to 2nd listed amount?",
                oldClrType: typeof(decimal),
                oldType: "decimal(10,0)",
                oldPrecision: 10,
                oldNullable: true,
                oldComment: "Rename to 2nd party amount?");

            // The comment on currency_eme is extended, while its char(3) type, length and
            // nullability stay as they were. Down restores the shorter text.
            migrationBuilder.AlterColumn<char>(
                name: "currency_eme",
                table: "tran_detail",
                type: "char(3)",
                maxLength: 3,
                nullable: true,
                comment: "Should have been here instead of maka_transaction and it is emerchantpay's number",
                oldClrType: typeof(char),
                oldType: "char(3)",
                oldMaxLength: 3,
                oldNullable: true,
                oldComment: "Should have been here instead of maka_transaction");

            // Creating the unique index fails if tran_type already holds two rows with the same
            // code, and then the rest of the migration does not apply. Once it exists, any insert
            // or update that repeats an existing code is rejected. Down drops it by the same name,
            // ux_code.
            migrationBuilder.CreateIndex(
                name: "ux_code",
                table: "tran_type",
                column: "code",
                unique: true);

            // Same text as the description added earlier in this method, passed as both comment
            // and oldComment, so the net description of tran_type_physical is unchanged.
            migrationBuilder.AlterTable(
                name: "tran_type_physical",
                comment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters",
                oldComment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters");

            // The tables from here to user_role that are not already described get a first
            // description, each removed again in Down.
            migrationBuilder.AlterTable(
                name: "transaction",
                comment: "Transaction table, the main transaction table");

            migrationBuilder.AlterTable(
                name: "transaction_param",
                comment: "Per transaction type parameters, including 3rd party APIs and page-to-page parameters on Hosted. Soft deleted");

            migrationBuilder.AlterTable(
                name: "transaction_param_format",
                comment: "Formatters, such as for phone numbers if we have to manipulate numbers. 3rd party APIs use this");

            migrationBuilder.AlterTable(
                name: "transaction_param_option",
                comment: "Multiple choice type parameters, including 3rd party APIs and page-to-page parameters on Hosted. Soft deleted. Table exists but service not implemented yet");

            migrationBuilder.AlterTable(
                name: "urls_role",
                comment: "Default urls_role, pretty much the urls controllers openrequest now uses");

            // Same text as both comment and oldComment: the description on user is dropped and
            // added back unchanged.
            migrationBuilder.AlterTable(
                name: "user",
                comment: "Renamed users",
                oldComment: "Renamed users");

            // oldComment matches the text set earlier in this method exactly, and the new text
            // adds one more sentence to it.
            migrationBuilder.AlterTable(
                name: "user_invite",
                comment: "Not sure if still in use for merchant or platform level. Not in Migrations.PostgreSql (which might be used by PfmUserAdmin). Table exists but service not implemented yet",
                oldComment: "Not sure if still in use for merchant or platform level. Not in Migrations.PostgreSql (which might be used by PfmUserAdmin)");

            migrationBuilder.AlterTable(
                name: "user_role",
                comment: "User Role, a role can be created at platform at platform, merchant, outlet, and terminal level");

            // This call carries neither comment nor oldComment, so there is no description to add
            // or drop for users.
            migrationBuilder.AlterTable(
                name: "users");

            // The remaining calls in Up add first descriptions. The z_ tables share a common
            // leading sentence, and Down removes each of these at its end.
            migrationBuilder.AlterTable(
                name: "voucher_code",
                comment: "3rd Party PIN Code related like Flores, Cash In via Add topup MOR Card");

            migrationBuilder.AlterTable(
                name: "voucher_code_deleted",
                comment: "Voucher Code deleted");

            migrationBuilder.AlterTable(
                name: "z_activity_log",
                comment: "Not much in use. And z_prefix is for dev prototypes. Development activity log, tracking auths");

            migrationBuilder.AlterTable(
                name: "z_authorization",
                comment: "Not much in use. And z_prefix is for dev prototypes. Content filter result. To be deleted");

            migrationBuilder.AlterTable(
                name: "z_merchant_biller",
                comment: "Not much in use. And z_prefix is for dev prototypes. Under development");

            migrationBuilder.AlterTable(
                name: "z_outlet_biller",
                comment: "Not much in use. And z_prefix is for dev prototypes. Under development");

            migrationBuilder.AlterTable(
                name: "z_role_action",
                comment: "Not much in use. And z_prefix is for dev prototypes. Under development");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This is the only reversal of CreateIndex in Up. After it, duplicate codes can be
            // written to tran_type again.
            migrationBuilder.DropIndex(
                name: "ux_code",
                table: "tran_type");

            // Passing only oldComment drops the description and adds none, returning the table to
            // having no comment.
            migrationBuilder.AlterTable(
                name: "version",
                oldComment: "Schema Version information");

            migrationBuilder.AlterTable(
                name: "user",
                oldComment: "Renamed users");

            migrationBuilder.AlterTable(
                name: "transaction_param_option",
                oldComment: "Multiple choice type parameters, including 3rd party APIs and page-to-page parameters on Hosted. Soft deleted. Table exists but service not implemented yet");

            migrationBuilder.AlterTable(
                name: "transaction_param_format",
                oldComment: "Formatters, such as for phone numbers if we have to manipulate numbers. 3rd party APIs use this");

            migrationBuilder.AlterTable(
                name: "transaction_param",
                oldComment: "Per transaction type parameters, including 3rd party APIs and page-to-page parameters on Hosted. Soft deleted");

            migrationBuilder.AlterTable(
                name: "transaction",
                oldComment: "Transaction table, the main transaction table");

            migrationBuilder.AlterTable(
                name: "tran_type_physical",
                oldComment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters");

            // This restores the spaced wording on tran_detail that Up replaced. A later call in
            // Down then drops that description too.
            migrationBuilder.AlterTable(
                name: "tran_detail",
                comment: "Part of transaction transaction detail, like maka payment, 3rd party code, terminal response info, currency",
                oldComment: "Part of transaction transaction detail, like maka_payment, 3rd party code, terminal response info, currency");

            migrationBuilder.AlterTable(
                name: "tran_info",
                oldComment: "Metadata or tran_info table. Joins to the controller. Sort of a log table");

            // This swaps tran_type back to its first wording. A later call in Down names that
            // wording as oldComment and removes it, leaving the table with no description.
            migrationBuilder.AlterTable(
                name: "tran_type",
                comment: "Transaction Type master table",
                oldComment: "Transaction Type table");

            // Only the comment is reverted. The column stays a nullable uniqueidentifier, as the
            // unchanged type and nullability arguments show.
            migrationBuilder.AlterColumn<Guid>(
                name: "tran_type_physical_id",
                table: "transaction_param",
                type: "uniqueidentifier",
                nullable: true,
                comment: "Derived from transaction type master",
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true,
                oldComment: "Derived from TranType");

            // Down touches tran_type_physical three times: it drops the description, adds the same
            // text here, and drops it again near the end. Because the calls run in order, the
            // table ends up with no description.
            migrationBuilder.AlterTable(
                name: "tran_type_physical",
                comment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters");

            migrationBuilder.AlterTable(
                name: "terminal_product",
                oldComment: "To be deleted");

            migrationBuilder.AlterTable(
                name: "subscribe",
                oldComment: "Bank Account howeever merchant views it");

            migrationBuilder.AlterTable(
                name: "printers",
                oldComment: "Printers at any level. Identify what to print and via which formatter before printing");

            migrationBuilder.AlterTable(
                name: "prefix_data",
                oldComment: "Track Prefix per Terminal Types owned per merchant");

            migrationBuilder.AlterTable(
                name: "platform_user",
                oldComment: "Should have been column. Note the useId here");

            migrationBuilder.AlterTable(
                name: "payment_option",
                oldComment: "How Bank Account table");

            migrationBuilder.AlterTable(
                name: "outlet_user",
                oldComment: "User by outlet. Not sure why this was implemented at all");

            migrationBuilder.AlterTable(
                name: "merchant_terminal_type",
                oldComment: "Terminal Type, completely dynamic as assigned to terminal and middleware");

            // The description text on merchant_terminal is swapped back to the wording it had
            // before Up.
            migrationBuilder.AlterTable(
                name: "merchant_terminal",
                comment: "One one most used, stores terminal information",
                oldComment: "One of most used, stores terminal information");

            migrationBuilder.AlterTable(
                name: "merchant_biller",
                oldComment: "Banks, Card Companies, Mobile Money that merchant has account with");

            migrationBuilder.AlterTable(
                name: "master_policies",
                oldComment: "Currently not used. Implement host setting policy before transaction occurs at all levels");

            migrationBuilder.AlterTable(
                name: "master_fee",
                oldComment: "Commonly used for middleware, transaction type, or biller");

            migrationBuilder.AlterTable(
                name: "machine_otp",
                oldComment: "OTPs, not sure of the PK status and why has machine_id also used as FK");

            migrationBuilder.AlterTable(
                name: "locations",
                oldComment: "Table to host locations including hierarchical ones via value of type related to value");

            migrationBuilder.AlterTable(
                name: "host_fee",
                oldComment: "Attach fee before trancsaction");

            migrationBuilder.AlterTable(
                name: "help_media",
                oldComment: "Currently under merchant_id as part of policy. Can be platform, merchant, outlet, or terminal");

            migrationBuilder.AlterTable(
                name: "file_upload",
                oldComment: "To be abandoned. Unrelated file uploads");

            migrationBuilder.AlterTable(
                name: "file_info",
                oldComment: "File Upload information");

            migrationBuilder.AlterTable(
                name: "fees_tran_type",
                oldComment: "Fees by transaction type");

            migrationBuilder.AlterTable(
                name: "fee_type",
                oldComment: "Currently not used. Soon to replace constant and other FeeTypeCode base fees");

            migrationBuilder.AlterTable(
                name: "fee_setup_temp",
                oldComment: "Not used");

            migrationBuilder.AlterTable(
                name: "fee_master",
                oldComment: "Not used");

            migrationBuilder.AlterTable(
                name: "feature",
                oldComment: "Should have been a column");

            migrationBuilder.AlterTable(
                name: "external_login",
                oldComment: "Email logins, not one tied to a provider like Facebook, Google");

            migrationBuilder.AlterTable(
                name: "device_token",
                oldComment: "Firebase token");

            migrationBuilder.AlterTable(
                name: "currency",
                oldComment: "Currency, not used");

            migrationBuilder.AlterTable(
                name: "country",
                oldComment: "Country, not used");

            migrationBuilder.AlterTable(
                name: "config",
                oldComment: "Config, on top of the Env");

            migrationBuilder.AlterTable(
                name: "commproduct",
                oldComment: "Commissions product table, currently not in use");

            migrationBuilder.AlterTable(
                name: "commclass",
                oldComment: "Commissions class, currently not in use");

            migrationBuilder.AlterTable(
                name: "cms",
                oldComment: "CMS contents");

            // With only oldComment given, this drops the description on user_invite and adds none.
            migrationBuilder.AlterTable(
                name: "user_invite",
                oldComment: "Not sure if still in use for merchant or platform level. Not in Migrations.PostgreSql (which might be used by PfmUserAdmin)");

            // Only the comment text changes. The char(3) column and its data stay as they are.
            migrationBuilder.AlterColumn<char>(
                name: "currency_eme",
                table: "tran_detail",
                type: "char(3)",
                maxLength: 3,
                nullable: true,
                comment: "Should have been here instead of maka_transaction",
                oldClrType: typeof(char),
                oldType: "char(3)",
                oldMaxLength: 3,
                oldNullable: true,
                oldComment: "Should have been here instead of maka_transaction and it is emerchantpay's number");

            // This returns share_amt to the comment it had before Up, in one step from the final
            // text Up left.
            migrationBuilder.AlterColumn<decimal>(
                name: "share_amt",
                table: "tran_detail",
                type: "decimal(10,0)",
                precision: 10,
                nullable: true,
                comment: "CASH-IN,CASH-OUT commission",
                oldClrType: typeof(decimal),
                oldType: "decimal(10,0)",
                oldPrecision: 10,
                oldNullable: true,
                oldComment: "Rename to 2nd listed amount?");

            // The column is dropped along with any values stored in it. Applying Up again
            // recreates it with NULL in every row, so data written to currency_col is not brought
            // back.
            migrationBuilder.DropColumn(
                name: "currency_col",
                table: "tran_detail");

            // The oldComment here is the spaced wording restored earlier in Down, so this removes
            // the last description left on tran_detail.
            migrationBuilder.AlterTable(
                name: "tran_detail",
                oldComment: "Part of transaction transaction detail, like maka payment, 3rd party code, terminal response info, currency");

            // This removes the wording that an earlier call in Down restored, so tran_type ends
            // with no description.
            migrationBuilder.AlterTable(
                name: "tran_type",
                oldComment: "Transaction Type master table");

            // This last drop settles tran_type_physical with no description, after the drop and
            // re-add earlier in Down.
            migrationBuilder.AlterTable(
                name: "tran_type_physical",
                oldComment: "Transaction type grouping, also defines UI options on Hosted and 3rd party API parameters");

            migrationBuilder.AlterTable(
                name: "urls_role",
                oldComment: "Default urls_role, pretty much the urls controllers openrequest now uses");

            migrationBuilder.AlterTable(
                name: "user_role",
                oldComment: "User Role, a role can be created at platform at platform, merchant, outlet, and terminal level");

            // As in Up, no comment values are given, so nothing changes for users.
            migrationBuilder.AlterTable(
                name: "users");

            // The remaining calls drop the descriptions Up gave to these tables, with the same
            // text as oldComment.
            migrationBuilder.AlterTable(
                name: "voucher_code",
                oldComment: "3rd Party PIN Code related like Flores, Cash In via Add topup MOR Card");

            migrationBuilder.AlterTable(
                name: "voucher_code_deleted",
                oldComment: "Voucher Code deleted");

            migrationBuilder.AlterTable(
                name: "z_activity_log",
                oldComment: "Not much in use. And z_prefix is for dev prototypes. Development activity log, tracking auths");

            migrationBuilder.AlterTable(
                name: "z_authorization",
                oldComment: "Not much in use. And z_prefix is for dev prototypes. Content filter result. To be deleted");

            migrationBuilder.AlterTable(
                name: "z_merchant_biller",
                oldComment: "Not much in use. And z_prefix is for dev prototypes. Under development");

            migrationBuilder.AlterTable(
                name: "z_outlet_biller",
                oldComment: "Not much in use. And z_prefix is for dev prototypes. Under development");

            migrationBuilder.AlterTable(
                name: "z_role_action",
                oldComment: "Not much in use. And z_prefix is for dev prototypes. Under development");
        }
    }
}
