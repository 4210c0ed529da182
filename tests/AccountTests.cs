/*
 * Tests that drive the account pages over HTTP through Site: registering, logging in and changing
 * a password, each time checking the page text and where redirects land. xUnit builds a new
 * instance for each test, so each test gets its own Site with its own cookies and its own random
 * user name.
 */
using System;
using Xunit;

namespace DemoData.Tests
{
    public class AccountTests
    {
        private readonly Site site = new Site();
        /// <summary>
        /// Gives "u" plus ten hex characters, so repeated runs are unlikely to register a name that
        /// already exists.
        /// </summary>
        private readonly string user = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The pages show a signed-in user's name in this span; the tests check whether it is
        /// present or absent.
        /// </summary>
        private string SignedIn => "<span>" + user + "</span>";

        /// <summary>
        /// Takes the Site to use, so a test can register from a fresh Site without signing in its
        /// own `site`. LogIn relies on the fixed password given here.
        /// </summary>
        private string Register(Site on, string name, string returnUrl)
        {
            return on.Submit(on.Get("Account/Register.aspx?ReturnUrl=" + Uri.EscapeDataString(returnUrl)), "Create User",
                "UserName", name, "Password", "Secret#123", "ConfirmPassword", "Secret#123", "Email", name + "@example.org");
        }

        private string LogIn(string password)
        {
            // Always asks to return to /About.aspx, which the login test then checks for.
            return site.Submit(site.Get("Account/Login.aspx?ReturnUrl=%2fAbout.aspx"), "Log In", "UserName", user, "Password", password);
        }

        [Fact]
        public void RegisterSignsInReturnsOnlyToALocalUrlAndRefusesATakenName()
        {
            Assert.Contains(SignedIn, Register(site, user, "/About.aspx"));
            Assert.Equal("/About.aspx", site.Url.PathAndQuery);
            // A fresh Site is signed out, so it reaches the form again and the taken name is
            // refused.
            Assert.Contains("already", Register(new Site(), user, "/About.aspx"));
            Site other = new Site();
            // "//example.org/" is protocol-relative and points to another host, so it is not
            // followed and the redirect goes to the root instead.
            Assert.Contains("<span>" + user + "x</span>", Register(other, user + "x", "//example.org/"));
            Assert.Equal("/", other.Url.PathAndQuery);
        }

        [Fact]
        public void LoginTakesOnlyTheRightPasswordAndCarriesTheReturnUrl()
        {
            // Registers from a separate Site so that `site` is still signed out before the login
            // attempts.
            Register(new Site(), user, "/");
            string page = LogIn("Wrong#123");
            Assert.Contains("Register.aspx?ReturnUrl=%2fAbout.aspx", page);
            Assert.DoesNotContain(SignedIn, page);
            Assert.Contains(SignedIn, LogIn("Secret#123"));
            Assert.Equal("/About.aspx", site.Url.PathAndQuery);
        }

        [Fact]
        public void ChangePasswordNeedsALoginAndReplacesThePassword()
        {
            site.Get("Account/ChangePassword.aspx");
            // A signed-out request is sent to the login page, with the page it asked for escaped
            // into ReturnUrl.
            Assert.Equal("/Account/Login.aspx?ReturnUrl=%2fAccount%2fChangePassword.aspx", site.Url.PathAndQuery);
            Register(site, user, "/");
            string page = site.Submit(site.Get("Account/ChangePassword.aspx"), "Change Password", "CurrentPassword", "Secret#123", "NewPassword", "Newer#456", "ConfirmNewPassword", "Newer#456");
            site.Submit(page, "Continue");
            Assert.Equal("/Account/ChangePasswordSuccess.aspx", site.Url.PathAndQuery);
            // Logout is a postback link, which Submit finds through its __doPostBack call.
            Assert.DoesNotContain(SignedIn, site.Submit(site.Get("Default.aspx"), "Logout"));
            Assert.DoesNotContain(SignedIn, LogIn("Secret#123"));
            Assert.Contains(SignedIn, LogIn("Newer#456"));
        }
    }
}
