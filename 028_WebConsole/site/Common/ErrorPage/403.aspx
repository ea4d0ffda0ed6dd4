<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_403" %>
<!DOCTYPE html>
<html><head><title>403</title></head><body><h1>403</h1></body></html>
